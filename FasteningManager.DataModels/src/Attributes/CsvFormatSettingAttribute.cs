/*
 * Attribute that gives a property or field a CSV separator and culture, falling back to a comma
 * and ja-JP when either argument is null or empty.
 */
using System;
using System.Globalization;

namespace FasteningManager.DataModels.DTOs.Attributes
{
    /// <summary>
    /// CSVフォーマット設定属性クラス
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = false, AllowMultiple = false)]
    public class CsvFormatSettingAttribute : Attribute
    {
        /// <summary>
        /// デフォルトのセパレータ。
        /// </summary>
        private const string defaultSeparator = ",";

        /// <summary>
        /// デフォルトのカルチャ名。
        /// </summary>
        private const string defaultCulture = "ja-JP";

        /// <summary>
        /// セパレータ。
        /// </summary>
        public string Separator { get; protected set; }

        /// <summary>
        /// カルチャ。
        /// </summary>
        public CultureInfo Culture { get; protected set; }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public CsvFormatSettingAttribute(string separator = "", string culture = "")
        {
            this.Separator = string.IsNullOrEmpty(separator) ? defaultSeparator : separator;
            // CreateSpecificCulture turns a neutral name such as "en" into a specific culture such
            // as en-US, and throws CultureNotFoundException for an unknown name.
            this.Culture = CultureInfo.CreateSpecificCulture(string.IsNullOrEmpty(culture) ? defaultCulture : culture);
        }
    }
}
