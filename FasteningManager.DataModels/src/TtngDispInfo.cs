/*
 * Holds one tightening result row for a paged grid and for CSV export, with every column described
 * by attributes rather than code. DisplayNameToHeader supplies a resource key for the column
 * header, DisplayFormat a composite format and the text shown for null, and CsvMapping the CSV
 * column index, header key, format and a CsvColConvSetting value. Most nullable columns from
 * ControlMode on set "-" as their null text. Id, IsAlterRowColor and DateTime carry none of these
 * attributes, while RecvNo and IsSelected have headers but no CSV mapping. The constructor creates
 * the two reactive properties and registers them with the inherited disposables collection.
 */
using FasteningManager.DataModels.DTOs.Attributes;
using FasteningManager.Resources.Properties;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Reactive.Linq;

namespace FasteningManager.DataModels.DTOs
{
    /// <summary>
    /// 締付結果データ（データ表示用）
    /// </summary>
    public class TtngDispInfo : ReactiveModelBase, IPageGridInfo, ICsvData
    {
        /// <summary>
        /// ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 行数判定
        /// </summary>
        public ReadOnlyReactiveProperty<bool> IsAlterRowColor { get; set; }

        /// <summary>
        /// 選択
        /// </summary>
        [DisplayNameToHeader(Name = " "),
         ReadOnlyColumnSetting(false)]
        public ReactiveProperty<bool?> IsSelected { get; set; }

        /// <summary>
        /// 受領書№
        /// </summary>
        [DisplayNameToHeader(Name = "CmnColRecvNo", ResourceType = typeof(Resources.Properties.Resources))]
        public string RecvNo { get; set; }

        /// <summary>
        /// 受領書名称
        /// </summary>
        [DisplayNameToHeader(Name = "CmnColRecvName", ResourceType = typeof(Resources.Properties.Resources))]
        [CsvMapping(0, "CmnCsvColRecvName", "", CsvColConvSetting.JP)]
        public string RecvName { get; set; }

        /// <summary>
        /// 受領書機種
        /// </summary>
        [DisplayNameToHeader(Name = "CmnColRecvModel",  ResourceType = typeof(Resources.Properties.Resources))]
        [CsvMapping(1, "CmnCsvColRecvModel", "", CsvColConvSetting.JP)]
        public string RecvModel { get; set; }

        /// <summary>
        /// 受領書製造№文章
        /// </summary>
        [DisplayNameToHeader(Name = "CmnColRecvIdentifier", ResourceType = typeof(Resources.Properties.Resources))]
        [CsvMapping(2, "CmnCsvColRecvIdentifier", "", CsvColConvSetting.JP)]
        public string RecvInformation { get; set; }
        
        /// <summary>
        /// ツールNO
        /// </summary>
        [DisplayNameToHeader(Name = "CmnColToolNo", ResourceType = typeof(Resources.Properties.Resources))]
        [CsvMapping(3, "CmnCsvColToolNo", "", CsvColConvSetting.JP)]
        public string ToolNo { get; set; }

        /// <summary>
        /// ツール機種
        /// </summary>
        [DisplayNameToHeader(Name = "CmnColToolModel", ResourceType = typeof(Resources.Properties.Resources))]
        [CsvMapping(4, "CmnCsvColToolModel", "", CsvColConvSetting.JP)]
        public string ToolModel { get; set; }

        /// <summary>
        /// ツール識別番号
        /// </summary>
        [DisplayNameToHeader(Name = "CmnColToolIdentifier", ResourceType = typeof(Resources.Properties.Resources))]
        [CsvMapping(5, "CmnCsvColToolIdentifier", "", CsvColConvSetting.JP)]
        public string ToolIdentifier { get; set; }

        /// <summary>
        /// Identifier column at CSV index 6, between ToolIdentifier (5) and ControlMode (7). The
        /// CsvMapping indices in this class run from 0 at RecvName to 47 at BatteryMfgDate without
        /// gaps and in declaration order, so adding a column here would duplicate an existing index
        /// unless every later index is moved up. Like the other receipt and tool text columns
        /// before ControlMode it has no DisplayFormat, so no TargetNullValue of "-" applies to it;
        /// its CSV format is empty and it uses CsvColConvSetting.JP.
        /// </summary>
        [DisplayNameToHeader(Name = "CmnColComIdentifier", ResourceType = typeof(Resources.Properties.Resources))]
        [CsvMapping(6, "CmnCsvColComIdentifier", "", CsvColConvSetting.JP)]
        public string ComIdentifier { get; set; }

        /// <summary>
        /// 制御モード
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColCtrlMode", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(TargetNullValue = "-")]
        [CsvMapping(7, "TighteningCsvColCtrlMode", "", CsvColConvSetting.JP)]
        public string ControlMode { get; set; }

        /// <summary>
        /// 本数
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColCount", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F0}", TargetNullValue = "-")]
        [CsvMapping(8, "TighteningCsvColCount", "", CsvColConvSetting.JP)]
        public int? Count { get; set; }

        /// <summary>
        /// バッチ回数
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColBatchNum",  ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F0}", TargetNullValue = "-")]
        [CsvMapping(9, "TighteningCsvColBatchNum", "", CsvColConvSetting.JP)]
        public int? BatchNum { get; set; }

        /// <summary>
        /// バッチ本数
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColBatchCount", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F0}",  TargetNullValue = "-")]
        [CsvMapping(10, "TighteningCsvColBatchCount", "", CsvColConvSetting.JP)]
        public int? BatchCount { get; set; }

        /// <summary>
        /// 締付結果プログラム
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColTtngPgNo", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F0}", TargetNullValue = "-")]
        [CsvMapping(11, "TighteningCsvColTtngPgNo", "", CsvColConvSetting.JP)]
        public int? TtngPgNo { get; set; }

        /// <summary>
        /// DateTime
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// 日付
        /// </summary>
        [DisplayNameToHeader(Name = "CmnColDate", ResourceType = typeof(Resources.Properties.Resources))]
        [CsvMapping(12, "CmnCsvColDate", "", CsvColConvSetting.JP)]
        public string Date { get; set; }

        /// <summary>
        /// 時刻
        /// </summary>
        [DisplayNameToHeader(Name = "CmnColTime",  ResourceType = typeof(Resources.Properties.Resources))]
        [CsvMapping(13, "CmnCsvColTime", "", CsvColConvSetting.JP)]
        public string Time { get; set; }

        /// <summary>
        /// OKNG判定
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColJudge", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(TargetNullValue = "-")]
        [CsvMapping(14, "TighteningCsvColJudge", "", CsvColConvSetting.JP)]
        public string OkNok { get; set; }

        /// <summary>
        /// NG詳細判定
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColNokMsg", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(TargetNullValue = "-")]
        [CsvMapping(15, "TighteningCsvColNokMsg", "", CsvColConvSetting.JP)]
        public string NokMessage { get; set; }

        /// <summary>
        /// Text column at CSV index 16 that shows "-" when null and has an empty CSV format. From
        /// here on the numeric columns pair a composite display format with a bare CSV format of
        /// the same precision, such as "{0:F1}" with "F1": a ShutoffTrq of 12.36 formats to "12.4",
        /// the F2 columns such as ConvUpperTrq keep two decimals, and the F0 angle columns round
        /// 37.6 to "38". The torque columns also name TorqueUnitFormatConverter in both the header
        /// and the CSV mapping, and the torque, offset, angle and time columns use
        /// CsvColConvSetting.ENG while counts, rotation, battery level and cumulative values use
        /// JP.
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColSpinJudge", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(TargetNullValue = "-")]
        [CsvMapping(16, "TighteningCsvColSpinJudge", "", CsvColConvSetting.JP)]
        public string FwdRev { get; set; }

        /// <summary>
        /// 締付設定トルク
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColShutoff", ResourceType = typeof(Resources.Properties.Resources), Converter = "TorqueUnitFormatConverter")]
        [DisplayFormat(Format = "{0:F1}", TargetNullValue = "-")]
        [CsvMapping(17, "TighteningCsvColShutoff", "F1", CsvColConvSetting.ENG, Converter = "TorqueUnitFormatConverter")]
        public double? ShutoffTrq { get; set; }

        /// <summary>
        /// 上限トルク
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColMaxTorque", ResourceType = typeof(Resources.Properties.Resources), Converter = "TorqueUnitFormatConverter")]
        [DisplayFormat(Format = "{0:F1}", TargetNullValue = "-")]
        [CsvMapping(18, "TighteningCsvColMaxTorque", "F1", CsvColConvSetting.ENG, Converter = "TorqueUnitFormatConverter")]
        public double? UpperTrq { get; set; }

        /// <summary>
        /// 下限トルク
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColMinTorque", ResourceType = typeof(Resources.Properties.Resources), Converter = "TorqueUnitFormatConverter")]
        [DisplayFormat(Format = "{0:F1}", TargetNullValue = "-")]
        [CsvMapping(19, "TighteningCsvColMinTorque", "F1", CsvColConvSetting.ENG, Converter = "TorqueUnitFormatConverter")]
        public double? LowerTrq { get; set; }

        /// <summary>
        /// 締付トルク
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColResTorque", ResourceType = typeof(Resources.Properties.Resources), Converter = "TorqueUnitFormatConverter")]
        [DisplayFormat(Format = "{0:F1}", TargetNullValue = "-")]
        [CsvMapping(20, "TighteningCsvColResTorque", "F1", CsvColConvSetting.ENG, Converter = "TorqueUnitFormatConverter")]
        public double? ResultTrq { get; set; }

        /// <summary>
        /// 継続補正値
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColOffsetCt",  ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F2}", TargetNullValue = "-")]
        [CsvMapping(21, "TighteningCsvColOffsetCt", "F2", CsvColConvSetting.ENG)]
        public double? OffsetCt { get; set; }

        /// <summary>
        /// 解除補正値
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColOffsetDt", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F2}", TargetNullValue = "-")]
        [CsvMapping(22, "TighteningCsvColOffsetDt", "F2", CsvColConvSetting.ENG)]
        public double? OffsetDt { get; set; }

        /// <summary>
        /// 補正後上限トルク
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColConvUpperTrq", ResourceType = typeof(Resources.Properties.Resources), Converter = "TorqueUnitFormatConverter")]
        [DisplayFormat(Format = "{0:F2}", TargetNullValue = "-")]
        [CsvMapping(23, "TighteningCsvColConvUpperTrq", "F2", CsvColConvSetting.ENG, Converter = "TorqueUnitFormatConverter")]
        public double? ConvUpperTrq { get; set; }

        /// <summary>
        /// 補正後下限トルク
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColConvLowerTrq",  ResourceType = typeof(Resources.Properties.Resources), Converter = "TorqueUnitFormatConverter")]
        [DisplayFormat(Format = "{0:F2}", TargetNullValue = "-")]
        [CsvMapping(24, "TighteningCsvColConvLowerTrq", "F2", CsvColConvSetting.ENG, Converter = "TorqueUnitFormatConverter")]
        public double? ConvLowerTrq { get; set; }

        /// <summary>
        /// 補正後締付トルク
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColConveResultTrq", ResourceType = typeof(Resources.Properties.Resources), Converter = "TorqueUnitFormatConverter")]
        [DisplayFormat(Format = "{0:F2}", TargetNullValue = "-")]
        [CsvMapping(25, "TighteningCsvColConveResultTrq", "F2", CsvColConvSetting.ENG, Converter = "TorqueUnitFormatConverter")]
        public double? ConvResultTrq { get; set; }

        /// <summary>
        /// 集計補正トルク
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColCollectConvTrq",  ResourceType = typeof(Resources.Properties.Resources), Converter = "TorqueUnitFormatConverter")]
        [DisplayFormat(Format = "{0:F2}", TargetNullValue = "-")]
        [CsvMapping(26, "TighteningCsvColCollectConvTrq", "F2", CsvColConvSetting.ENG, Converter = "TorqueUnitFormatConverter")]
        public double? CollectConvTrq { get; set; }

        /// <summary>
        /// 上限角度（無負荷角度）
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColMaxNoloadAngle", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F0}", TargetNullValue = "-")]
        [CsvMapping(27, "TighteningCsvColMaxNoloadAngle", "F0", CsvColConvSetting.ENG)]
        public double? UpperNoLoadAng { get; set; }

        /// <summary>
        /// 下限角度（無負荷角度）
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColMinNoLoadAngle", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F0}", TargetNullValue = "-")]
        [CsvMapping(28, "TighteningCsvColMinNoLoadAngle", "F0", CsvColConvSetting.ENG)]
        public double? LowerNoLoadAng { get; set; }

        /// <summary>
        /// 締付角度（無負荷角度）
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColNoLoadAngle", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F0}", TargetNullValue = "-")]
        [CsvMapping(29, "TighteningCsvColNoLoadAngle", "F0", CsvColConvSetting.ENG)]
        public double? NoLoadAng { get; set; }

        /// <summary>
        /// 上限角度（着座角度）
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColMaxSitAngle", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F0}", TargetNullValue = "-")]
        [CsvMapping(30, "TighteningCsvColMaxSitAngle", "F0", CsvColConvSetting.ENG)]
        public double? UpperSeatedAng { get; set; }

        /// <summary>
        /// 下限角度（着座角度）
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColMinSitAngle", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F0}", TargetNullValue = "-")]
        [CsvMapping(31, "TighteningCsvColMinSitAngle", "F0", CsvColConvSetting.ENG)]
        public double? LowerSeatedAng { get; set; }

        /// <summary>
        /// 締付角度（着座角度）
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColSitAngle", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F0}", TargetNullValue = "-")]
        [CsvMapping(32, "TighteningCsvColSitAngle", "F0", CsvColConvSetting.ENG)]
        public double? SeatedAng { get; set; }

        /// <summary>
        /// 打撃回数
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColHits", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F0}", TargetNullValue = "-")]
        [CsvMapping(33, "TighteningCsvColHits", "F0", CsvColConvSetting.JP)]
        public int? ImpactCount { get; set; }

        /// <summary>
        /// 上限回転数
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColMaxRotation", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F0}", TargetNullValue = "-")]
        [CsvMapping(34, "TighteningCsvColMaxRotation", "F0", CsvColConvSetting.JP)]
        public double? UpperRoundPulse { get; set; }

        /// <summary>
        /// 下限回転数
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColMinRotation", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F0}", TargetNullValue = "-")]
        [CsvMapping(35, "TighteningCsvColMinRotation", "F0", CsvColConvSetting.JP)]
        public double? LowerRoundPulse { get; set; }

        /// <summary>
        /// 回転数
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColRotation", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F0}", TargetNullValue = "-")]
        [CsvMapping(36, "TighteningCsvColRotation", "F0", CsvColConvSetting.JP)]
        public double? RoundPulse { get; set; }

        /// <summary>
        /// 上限締付時間
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColMaxTighteningTime", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F2}", TargetNullValue = "-")]
        [CsvMapping(37, "TighteningCsvColMaxTighteningTime", "F2", CsvColConvSetting.ENG)]
        public double? UpperTtngTime { get; set; }

        /// <summary>
        /// 下限締付時間
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColMinTighteningTime", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F2}", TargetNullValue = "-")]
        [CsvMapping(38, "TighteningCsvColMinTighteningTime", "F2", CsvColConvSetting.ENG)]
        public double? LowerTtngTime { get; set; }

        /// <summary>
        /// 作業時間
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColWorkTime", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F2}", TargetNullValue = "-")]
        [CsvMapping(39, "TighteningCsvColWorkTime", "F2", CsvColConvSetting.ENG)]
        public double? WorkTime { get; set; }

        /// <summary>
        /// 締付時間
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColTighteningTime", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F1}", TargetNullValue = "-")]
        [CsvMapping(40, "TighteningCsvColTighteningTime", "F1", CsvColConvSetting.ENG)]
        public double? TtngTime { get; set; }

        /// <summary>
        /// バッテリレベル
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColBatteryLv", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F0}", TargetNullValue = "-")]
        [CsvMapping(41, "TighteningCsvColBatteryLv", "F0", CsvColConvSetting.JP)]
        public int? BatteryLevel { get; set; }

        /// <summary>
        /// エラーメッセージ
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColErrMsg", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(TargetNullValue = "-")]
        [CsvMapping(42, "TighteningCsvColErrMsg", "", CsvColConvSetting.JP)]
        public string ErrMessage { get; set; }

        /// <summary>
        /// 累積締付時間
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColCumulativeTime", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F0}", TargetNullValue = "-")]
        [CsvMapping(43, "TighteningCsvColCumulativeTime", "F0", CsvColConvSetting.JP)]
        public double? TotalWorkTime { get; set; }

        /// <summary>
        /// 累積打撃時間
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColCumulativeHits",  ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F0}", TargetNullValue = "-")]
        [CsvMapping(44, "TighteningCsvColCumulativeHits", "F0", CsvColConvSetting.JP)]
        public double? TotalImpactTime { get; set; }

        /// <summary>
        /// 累積打撃回数
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColCumulativeHitsNum", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F0}", TargetNullValue = "-")]
        [CsvMapping(45, "TighteningCsvColCumulativeHitsNum", "F0", CsvColConvSetting.JP)]
        public double? TotalImpactScrewCount { get; set; }

        /// <summary>
        /// 累積本数
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColCumulativeNum", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "{0:F0}", TargetNullValue = "-")]
        [CsvMapping(46, "TighteningCsvColCumulativeNum", "F0", CsvColConvSetting.JP)]
        public double? TotalScrewCount { get; set; }

        /// <summary>
        /// バッテリ製造日付
        /// </summary>
        [DisplayNameToHeader(Name = "TighteningColBattelyManufuctured", ResourceType = typeof(Resources.Properties.Resources))]
        [DisplayFormat(Format = "yyyy/MM/dd", TargetNullValue = "-")]
        [CsvMapping(47, "TighteningCsvColBattelyManufuctured", "yyyy/MM/dd", CsvColConvSetting.JP)]
        public DateTime? BatteryMfgDate { get; set; }

        /// <summary>
        /// Builds the two reactive members that are not plain data; every other property keeps its
        /// default until the caller sets it, so string columns start as null and nullable numbers
        /// start with no value, which the TargetNullValue of "-" covers wherever DisplayFormat sets
        /// it. Because both members are created here, any code reading a freshly constructed
        /// instance finds IsAlterRowColor and IsSelected already non-null.
        /// </summary>
        public TtngDispInfo()
        {
            // The source property is a local starting at false and nothing in this class keeps a
            // reference to it, so the read-only wrapper built from it reports false and this class
            // never pushes another value through it. The setter on IsAlterRowColor is public, so
            // code outside the class can replace the whole property.
            var temp = new ReactiveProperty<bool>(false);
            // ToReadOnlyReactiveProperty subscribes to the source and takes its current value,
            // false. AddTo puts the result into the disposables collection inherited from
            // ReactiveModelBase, so disposing the model also disposes this subscription; a
            // replacement assigned later through the public setter is not added to that collection
            // by this code.
            this.IsAlterRowColor = temp.ToReadOnlyReactiveProperty().AddTo(disposables);

            // IsSelected is nullable, so it can hold null as well as true and false; it starts at
            // false, so a new row is unselected. Its header name is a single space and
            // ReadOnlyColumnSetting is passed false. It goes into the same disposables collection,
            // so it is disposed along with the model and the row's other reactive member.
            this.IsSelected = new ReactiveProperty<bool?>(false).AddTo(disposables);
        }
    }
}
