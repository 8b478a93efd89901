/*
 * Names the two boolean cultureSelect values, so call sites read JP or ENG instead of false or
 * true.
 */
namespace FasteningManager.DataModels.DTOs
{
    /// <summary>
    /// CsvMappingのcultureSelect値: ENGはCSV形式の書式（小数点記号）で出力し、JPは書式を変えない
    /// </summary>
    public static class CsvColConvSetting
    {
        public const bool JP = false;
        public const bool ENG = true;
    }
}
