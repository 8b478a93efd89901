using System;

namespace FasteningManager.DataModels.DTOs.Attributes
{
    /// <summary>
    /// データテンプレート用属性クラス
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public class DataTemplateAttribute : Attribute
    {
        /// <summary>
        /// テンプレート名称
        /// </summary>
        public string Name { get; set; }
    }
}
