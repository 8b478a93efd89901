/*
 * Holds one waveform record for CSV export and partial grid display, described entirely by
 * attributes. CsvMapping gives sixteen columns indexed 0 to 15, from RecvName through Rpm in
 * declaration order, while RecvNo has no mapping. Only the six measurement columns from ImpCount
 * onward carry DisplayNameToHeader, and none of its DisplayFormat attributes sets a
 * TargetNullValue.
 */
using FasteningManager.DataModels.DTOs.Attributes;
using FasteningManager.Resources.Properties;
using System;

namespace FasteningManager.DataModels.DTOs
{
    /// <summary>
    /// Unlike TtngDispInfo it implements only ICsvData, declares no constructor and no reactive
    /// members, and its measurement values are non-nullable, so an unset double is 0 rather than
    /// null. Date and Time are strings whose CSV mappings still name "yyyy/MM/dd" and "HH:mm".
    /// Rpm's display names NanToEmptyConverter, and its F0 format turns 1234.6 into "1235"; angles
    /// also use F0, while TtngTime and ResultTrq use F1 with CsvColConvSetting.ENG.
    /// </summary>
    public class WaveDispInfo : ReactiveModelBase, ICsvData
    {
        /// <summary>
        /// 受領書№
        /// </summary>
        public string RecvNo { get; set; }

        /// <summary>
        /// 受領書名称
        /// </summary>
        [CsvMapping(0, "CmnCsvColRecvName", "", CsvColConvSetting.JP)]
        public string RecvName { get; set; }

        /// <summary>
        /// 受領書機種
        /// </summary>
        [CsvMapping(1, "CmnCsvColRecvModel", "", CsvColConvSetting.JP)]
        public string RecvModel { get; set; }

        /// <summary>
        /// 受領書製造識別番号
        /// </summary>
        [CsvMapping(2, "CmnCsvColRecvIdentifier", "", CsvColConvSetting.JP)]
        public string RecvInformation { get; set; }

        /// <summary>
        /// ツールNO
        /// </summary>
        [CsvMapping(3, "CmnCsvColToolNo", "", CsvColConvSetting.JP)]
        public string ToolNo { get; set; }

        /// <summary>
        /// ツール機種
        /// </summary>
        [CsvMapping(4, "CmnCsvColToolModel", "", CsvColConvSetting.JP)]
        public string ToolModel { get; set; }

        /// <summary>
        /// ツール識別番号
        /// </summary>
        [CsvMapping(5, "CmnCsvColToolIdentifier", "", CsvColConvSetting.JP)]
        public string ToolIdentifier { get; set; }

        /// <summary>
        /// 識別番号
        /// </summary>
        [CsvMapping(6, "CmnCsvColComIdentifier", "", CsvColConvSetting.JP)]
        public string ComIdentifier { get; set; }

        /// <summary>
        /// ファイル№
        /// </summary>
        [DisplayFormat(Format = "{0:F0}")]
        [CsvMapping(7, "WaveDetailCsvColCount", "F0", CsvColConvSetting.JP)]
        public int? Count { get; set; }

        /// <summary>
        /// 日付                  
        /// </summary>
        [CsvMapping(8, "CmnCsvColDate", "yyyy/MM/dd", CsvColConvSetting.JP)]
        public string Date { get; set; }

        /// <summary>
        /// 時刻                  
        /// </summary>
        [CsvMapping(9, "CmnCsvColTime", "HH:mm", CsvColConvSetting.JP)]
        public string Time { get; set; }

        /// <summary>
        /// 打撃回数
        /// </summary>
        [DisplayNameToHeader(Name = "WaveDetailColImpCnt", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F0}")]
        [CsvMapping(10, "WaveDetailCsvColImpCount", "F0", CsvColConvSetting.JP)]
        public int ImpCount { get; set; }

        /// <summary>
        /// 締付時間(sec)
        /// </summary>
        [DisplayNameToHeader(Name = "WaveDetailColTtngTime", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F1}")]
        [CsvMapping(11, "WaveDetailCsvColTtngTime", "F1", CsvColConvSetting.ENG)]
        public double TtngTime { get; set; }

        /// <summary>
        /// 締付トルク          
        /// </summary>
        [DisplayNameToHeader(Name = "WaveDetailColResultTrq", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F1}")]
        [CsvMapping(12, "WaveDetailCsvColResultTrq", "F1", CsvColConvSetting.ENG)]
        public double ResultTrq { get; set; }

        /// <summary>
        /// 無負荷角度
        /// </summary>
        [DisplayNameToHeader(Name = "WaveDetailColNoLoadAng", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F0}")]
        [CsvMapping(13, "WaveDetailCsvColNoLoadAng", "F0", CsvColConvSetting.ENG)]
        public double NoLoadAngle { get; set; }

        /// <summary>
        /// 着座角度
        /// </summary>
        [DisplayNameToHeader(Name = "WaveDetailColSeatedAng", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F0}")]
        [CsvMapping(14, "WaveDetailCsvColSeatedAng", "F0", CsvColConvSetting.ENG)]
        public double SeatedAngle { get; set; }

        /// <summary>
        /// 回転数
        /// </summary>
        [DisplayNameToHeader(Name = "WaveDetailColRotationCnt", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F0}", Converter = "NanToEmptyConverter")]
        [CsvMapping(15, "WaveDetailCsvColRotationCnt", "F0", CsvColConvSetting.ENG)]
        public double Rpm { get; set; }
    }
}
