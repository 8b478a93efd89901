/*
 * Supplies a data grid column's header text through the Description property, either as the
 * literal Name or as the string found under Name in a resource type for the current language.
 */
using FasteningManager.Resources.Lang;
using System;
using System.ComponentModel;
using System.Resources;

namespace FasteningManager.DataModels.DTOs.Attributes
{
    /// <summary>
    /// DataGridのヘッダ表示名を指定する属性
    /// </summary>
    public class DisplayNameToHeaderAttribute : DescriptionAttribute
    {
        /// <summary>
        /// キー名
        /// </summary>
        public string Name { get; set; } = null;
        /// <summary>
        /// リソース型情報
        /// </summary>
        public Type ResourceType { get; set; } = null;

        /// <summary>
        /// 変換情報
        /// </summary>
        public string Converter { get; set; } = null;
        /// <summary>
        /// 説明
        /// </summary>
        public override string Description
        {
            get
            {
                // With no resource type, Name itself is the header, so IPageGridInfo's IsSelected
                // column gets a single space.
                if (ResourceType == null) { return (string.IsNullOrEmpty(Name)) ? string.Empty : Name; }
                // A new ResourceManager is built on every read, using the language service's
                // culture.
                var ret = new ResourceManager(ResourceType).GetString(Name, LanguageService.Current.Culture);
                return (!string.IsNullOrEmpty(ret)) ? ret : string.Empty;
            }
        }
    }
}
