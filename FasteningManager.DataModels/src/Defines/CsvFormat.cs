using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using FasteningManager.DataModels.DTOs.Attributes;
using FasteningManager.DataModels.DTOs.Misc;
using FasteningManager.Resources.Properties;

namespace FasteningManager.DataModels.DTOs.Defines
{
    using Resources = FasteningManager.Resources.Properties.Resources;
    /// <summary>
    /// 出力するCSVファイルフォーマット
    /// </summary>
    [TypeConverter(typeof(EnumDisplayTypeConverter))]
    public enum CsvFormat
    {
        /// <summary>
        /// 小数点表記にはピリオドを、区切り文字に　にはカンマを使用する
        /// </summary>
#pragma warning disable
        [Display(Name = nameof(Resources.CsvFmtPerioudAndComma), ResourceType = typeof(Resources))]
#pragma warning restore
        [CsvFormatSetting(",", "en-US")]
        PerioudAndComma,

        /// <summary>
        /// 小数点表記にはカンマを、区切り文字に　にはセミコロンを使用する
        /// </summary>
#pragma warning disable
        [Display(Name = nameof(Resources.CsvFmtCommaAndSemiColon), ResourceType = typeof(Resources))]
#pragma warning restore
        [CsvFormatSetting(";", "de-DE")]
        CommaAndSemiColon
    }
}
