/*
 * Tags a field with one ToolModelType value, which the constructor stores in the settable Type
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
    public class ToolModelTypeAttribute : Attribute
    {
        public ToolModelType Type { get; set; }

        public ToolModelTypeAttribute(ToolModelType modelType)
        {
            Type = modelType;
        }

    }
}
