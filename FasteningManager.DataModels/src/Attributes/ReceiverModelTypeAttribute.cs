/*
 * Tags a field with one RecvModelType value, which the constructor stores in the settable Type
 * property.
 */
using System;
using FasteningManager.DataModels.DTOs.Defines;

namespace FasteningManager.DataModels.DTOs.Attributes
{
    /// <summary>
    /// Only one may be applied per field, and it is not inherited.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public class ReceiverModelTypeAttribute : Attribute
    {
        public RecvModelType Type { get; set; }

        public ReceiverModelTypeAttribute(RecvModelType modelType)
        {
            Type = modelType;
        }

    }
}
