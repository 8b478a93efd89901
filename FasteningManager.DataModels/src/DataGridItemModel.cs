/*
 * Defines the row models for three data grids (calibration history, torque check history and tool
 * error records) and the attribute that places a property in a CSV column. Attributes on each
 * property give its grid header resource key, display format, editing control and editability,
 * plus its CSV column index, header key and format. Editable cells are reactive properties, and in
 * the two history models each change raises the row's ColumnChanged callback with the row itself.
 * Most reactive objects created in the constructors are added to the inherited disposables
 * collection.
 */
using FasteningManager.DataModels.DTOs.Attributes;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.DataModels.DTOs.Helpers;
using FasteningManager.Resources.Config;
using FasteningManager.Resources.Properties;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Reactive.Linq;
using System.Runtime.ConstrainedExecution;
using System.Windows;
using System.Windows.Markup;

namespace FasteningManager.DataModels.DTOs
{
    /// <summary>
    /// 校正モデル
    /// </summary>
    public class CalibrationHistoryModel : ReactiveModelBase, IPageGridInfo, ICsvData
    {
        public int Id { get; set; } = default;
        public ReadOnlyReactiveProperty<bool> IsAlterRowColor { get; set; } = default;

        /// <summary>
        /// 列が入力された場合に発生するイベント
        /// </summary>
        public Action<CalibrationHistoryModel> ColumnChanged { get; set; } = default;

        /// <summary>
        /// Row selection flag, created unchecked in the constructor.
        /// </summary>
        public ReactiveProperty<bool?> IsSelected { get; set; }

        // レシーバー No.
        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.CmnColRecvNo), ResourceType = typeof(Resources.Properties.Resources))]
        public string RecvNo { get; set; }

        // レシーバー 名称
        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.CmnColRecvName), ResourceType = typeof(Resources.Properties.Resources)), CsvMapping(0, nameof(Resources.Properties.Resources.CmnCsvColRecvName))]
        public string RecvName { get; set; }

        // レシーバー 型式
        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.CmnColRecvModel), ResourceType = typeof(Resources.Properties.Resources)), CsvMapping(1, nameof(Resources.Properties.Resources.CmnCsvColRecvModel))]
        public string RecvModel { get; set; }

        // レシーバー 製造番号
        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.CmnColRecvIdentifier), ResourceType = typeof(Resources.Properties.Resources)), CsvMapping(2, nameof(Resources.Properties.Resources.CmnCsvColRecvIdentifier))]
        public string RecvInformation { get; set; }

        // ツールNo.
        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.CmnColToolNo), ResourceType = typeof(Resources.Properties.Resources)), CsvMapping(3, nameof(Resources.Properties.Resources.CmnCsvColToolNo))]
        public string ToolNo { get; set; }

        // ツール 型式
        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.CmnColToolModel), ResourceType = typeof(Resources.Properties.Resources)), CsvMapping(4, nameof(Resources.Properties.Resources.CmnCsvColToolModel))]
        public string ToolProduct { get; set; }

        // ツール 製造番号
        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.CmnColToolIdentifier), ResourceType = typeof(Resources.Properties.Resources)), CsvMapping(5, nameof(Resources.Properties.Resources.CmnCsvColToolIdentifier))]
        public string Serial { get; set; }

        // コンポーネント 製造番号
        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.CmnColComIdentifier), ResourceType = typeof(Resources.Properties.Resources)), CsvMapping(6, nameof(Resources.Properties.Resources.CmnCsvColComIdentifier))]
        public string ComIdentifier { get; set; }

        // 稼働時間
        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.CalibListColCumulativeTime), ResourceType = typeof(Resources.Properties.Resources)), DisplayFormat(Format = "{0:F0}", Converter = "NanToEmptyConverter", TargetNullValue = "-")]
        [CsvMapping(7, nameof(Resources.Properties.Resources.CalibListCsvColCumulativeTime), "F0")]
        public double? WorkingTime { get; set; }
                
        // 打撃稼働時間
        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.CalibListColCumulativeHits), ResourceType = typeof(Resources.Properties.Resources)), DisplayFormat(Format = "{0:F0}", Converter = "NanToEmptyConverter", TargetNullValue = "-")]
        [CsvMapping(8, nameof(Resources.Properties.Resources.CalibListCsvColCumulativeHits), "F0")]
        public double? BlowingTime { get; set; }
                
        // 打撃累積回数
        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.CalibListColCumulativeHitsNum), ResourceType = typeof(Resources.Properties.Resources)), DisplayFormat(TargetNullValue = "-")]
        [CsvMapping(10, nameof(Resources.Properties.Resources.CalibListCsvColCumulativeHitsNum))]
        public int? ImpactScrewCount { get; set; }
                
        // 作業回数
        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.CalibListColCumulativeNum), ResourceType = typeof(Resources.Properties.Resources)), DisplayFormat(TargetNullValue = "-")]
        [CsvMapping(11, nameof(Resources.Properties.Resources.CalibListCsvColCumulativeNum))]
        public int? ScrewCount { get; set; }
                        
        /// <summary>
        /// Editable date cell edited with a DatePicker; ReadOnlyColumnSetting(false) opens it for
        /// input, and the same yyyy/MM/dd pattern is given for the grid and for CSV column 12.
        /// Edits reach ColumnChanged through the constructor's subscriptions.
        /// </summary>
        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.CalibListColLatestCalib), ResourceType = typeof(Resources.Properties.Resources)), DisplayFormat(Format = "yyyy/MM/dd", InteractiveControl = InteractiveCtrl.DatePicker), ReadOnlyColumnSetting(false), CsvMapping(12, nameof(Resources.Properties.Resources.CalibListCsvColLatestCalib), "yyyy/MM/dd")]
        public ReactivePropertySlim<DateTime?> LatestCalibrate { get; set; }

        /// <summary>
        /// Next scheduled calibration; besides raising ColumnChanged, it feeds IsAlterRowColor
        /// together with LatestCalibrate.
        /// </summary>
        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.CalibListColNextCalib), ResourceType = typeof(Resources.Properties.Resources)), DisplayFormat(Format = "yyyy/MM/dd", InteractiveControl = InteractiveCtrl.DatePicker), ReadOnlyColumnSetting(false), CsvMapping(13, nameof(Resources.Properties.Resources.CalibListCsvColNextCalib), "yyyy/MM/dd")]
        public ReactivePropertySlim<DateTime?> NextCariblate { get; set; }

        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.CalibListColUseStartDate), ResourceType = typeof(Resources.Properties.Resources)), DisplayFormat(Format = "yyyy/MM/dd", InteractiveControl = InteractiveCtrl.DatePicker), ReadOnlyColumnSetting(false), CsvMapping(14, nameof(Resources.Properties.Resources.CalibListCsvColUseStartDate), "yyyy/MM/dd")]
        public ReactivePropertySlim<DateTime?> UseStartDate { get; set; }

        // 修理日
        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.CalibListColLatestRepair), ResourceType = typeof(Resources.Properties.Resources)), DisplayFormat(Format = "yyyy/MM/dd", InteractiveControl = InteractiveCtrl.DatePicker), ReadOnlyColumnSetting(false), CsvMapping(15, nameof(Resources.Properties.Resources.CalibListCsvColLatestRepair), "yyyy/MM/dd")]
        public ReactivePropertySlim<DateTime?> LatestRepair { get; set; }

        /// <summary>
        /// Free-text memo edited in a TextBox cell and mapped to CSV column 16 with no format.
        /// </summary>
        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.CalibListColMemo), ResourceType = typeof(Resources.Properties.Resources)), DisplayFormat(InteractiveControl = InteractiveCtrl.TextBox), ReadOnlyColumnSetting(false), CsvMapping(16, nameof(Resources.Properties.Resources.CalibListCsvColMemo))]
        public ReactivePropertySlim<string> Memo { get; set; }

        /// <summary>
        /// Culture for date display, read from ConfigService once when the row is constructed.
        /// </summary>
        public ReactivePropertySlim<XmlLanguage> DateLanguage { get; set; }


        public CalibrationHistoryModel resultData;

        /// <summary>
        /// Creates every reactive cell first, because the derived flag and the change subscriptions
        /// below need them to exist. By default ReactivePropertySlim raises its current value on
        /// subscription and skips a value equal to the current one. So each subscription fires once
        /// during construction, while ColumnChanged is still null and nothing is invoked. Likewise,
        /// setting a cell to the value it already holds raises no ColumnChanged.
        /// </summary>
        public CalibrationHistoryModel()
        {
            IsSelected = new ReactiveProperty<bool?>(false).AddTo(disposables);
            LatestCalibrate = new ReactivePropertySlim<DateTime?>(default).AddTo(disposables);
            NextCariblate = new ReactivePropertySlim<DateTime?>(default).AddTo(disposables);
            UseStartDate = new ReactivePropertySlim<DateTime?>(default).AddTo(disposables);
            LatestRepair = new ReactivePropertySlim<DateTime?>(default).AddTo(disposables);
            Memo = new ReactivePropertySlim<string>(default).AddTo(disposables);
            DateLanguage = new ReactivePropertySlim<XmlLanguage>(ConfigService.GetCurrentXmlLanguage()).AddTo(disposables);

            // CombineLatest emits once both dates have emitted, which happens at subscription, so
            // the flag starts false. For example, a latest calibration later than the next
            // calibration gives true; equal dates, or either date null, give false.
            IsAlterRowColor = LatestCalibrate
                              .CombineLatest(NextCariblate, (latest, next) => (latest is DateTime latestValue && next is DateTime nextValue) ? latestValue > nextValue : false)
                              .ToReadOnlyReactiveProperty()
                              .AddTo(disposables);

            // 列が入力された場合に　更新通知を入れる

            LatestCalibrate.Subscribe(_ => ColumnChanged?.Invoke(this)).AddTo(disposables);
            // Same pattern for the remaining editable columns. A handler assigned after
            // construction receives each later edit, and assigning another handler replaces it
            // because ColumnChanged is a single Action.
            NextCariblate.Subscribe(_ => ColumnChanged?.Invoke(this)).AddTo(disposables);
            UseStartDate.Subscribe(_ => ColumnChanged?.Invoke(this)).AddTo(disposables);
            LatestRepair.Subscribe(_ => ColumnChanged?.Invoke(this)).AddTo(disposables);
            Memo.Subscribe(_ => ColumnChanged?.Invoke(this)).AddTo(disposables);
        }
    }

    /// <summary>
    /// トルク確認履歴 データグリッドに適用させるクラスです。
    /// </summary>
    public class TorqueCheckHistoryModel : ReactiveModelBase, IPageGridInfo, ICsvData
    {
        /// <summary>
        /// DB用ID
        /// </summary>
        public int Id { get; set; }

        public ReadOnlyReactiveProperty<bool> IsAlterRowColor { get; set; } = default;

        /// <summary>
        /// Culture for date display, read from ConfigService once at construction.
        /// </summary>
        public ReactivePropertySlim<XmlLanguage> DateLanguage { get; set; }

        /// <summary>
        /// 行が選択された際の更新通知を行うためのフラグ
        /// </summary>
        [DisplayNameToHeader(Name = " "), ReadOnlyColumnSetting(false)] // 普通にチェックボックスと一致するように表示する。
        public ReactiveProperty<bool?> IsSelected { get; set; }

        /// <summary>
        /// Receiver and tool numbers carry no header or CSV attribute, unlike the columns below.
        /// </summary>
        public string RecvNo { get; set; }
        public string ToolNo { get; set; }

        /// <summary>
        /// Editable date cell drawn with the CombinedCalendar template. It is non-nullable, so a
        /// new row holds DateTime.MinValue until it is set. Its CsvMapping gives index 0 with
        /// cultureSelect false.
        /// </summary>
        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.TorqueCheckColDate), ResourceType = typeof(Resources.Properties.Resources)), ReadOnlyColumnSetting(false), DataTemplate(Name = nameof(DataGridTemplateNameCtrl.CombinedCalendar)), CsvMapping(0, "", "", false)]
        public ReactivePropertySlim<DateTime> Date { get; set; }
                
        /// <summary>
        /// Torque setting as free text in a TextBox cell, mapped to CSV index 1.
        /// </summary>
        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.TorqueCheckColTorqueSetting), ResourceType = typeof(Resources.Properties.Resources)), ReadOnlyColumnSetting(false), DisplayFormat(InteractiveControl = InteractiveCtrl.TextBox), CsvMapping(1, "", "", false)]
        public ReactivePropertySlim<string> TorqueSetting { get; set; }

        /// <summary>
        /// First torque check value; unlike Date and TorqueSetting, it has no CsvMapping.
        /// </summary>
        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.TorqueCheckColChecked1), ResourceType = typeof(Resources.Properties.Resources)), ReadOnlyColumnSetting(false), DisplayFormat(InteractiveControl = InteractiveCtrl.TextBox)]
        public ReactivePropertySlim<string> TorqueCheck1 { get; set; }

        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.TorqueCheckColChecked2), ResourceType = typeof(Resources.Properties.Resources)), ReadOnlyColumnSetting(false), DisplayFormat(InteractiveControl = InteractiveCtrl.TextBox)]
        public ReactivePropertySlim<string> TorqueCheck2 { get; set; }

        /// <summary>
        /// 列が入力された場合に発生するイベント
        /// </summary>
        public Action<TorqueCheckHistoryModel> ColumnChanged { get; set; } = default;

        /// <summary>
        /// Builds the cells and then hooks each one to ColumnChanged, as CalibrationHistoryModel
        /// does, including the single emission on subscription that finds ColumnChanged still null.
        /// </summary>
        public TorqueCheckHistoryModel()
        {
            // 未使用
            var rp_reset_IsSelected = new ReactiveProperty<bool>(false);
            // The source property is a local that nothing else holds, so IsAlterRowColor stays
            // false for every torque check row.
            this.IsAlterRowColor = rp_reset_IsSelected.ToReadOnlyReactiveProperty().AddTo(disposables);

            IsSelected = new ReactiveProperty<bool?>(false).AddTo(disposables);
            Date = new ReactivePropertySlim<DateTime>(default).AddTo(disposables);
            TorqueSetting = new ReactivePropertySlim<string>(default).AddTo(disposables);
            TorqueCheck1 = new ReactivePropertySlim<string>(default).AddTo(disposables);
            TorqueCheck2 = new ReactivePropertySlim<string>(default).AddTo(disposables);
            DateLanguage = new ReactivePropertySlim<XmlLanguage>(ConfigService.GetCurrentXmlLanguage()).AddTo(disposables);

            // 列が入力された場合に　更新通知を入れる
            Date.Subscribe(_ => ColumnChanged?.Invoke(this)).AddTo(disposables);
            TorqueSetting.Subscribe(_ => ColumnChanged?.Invoke(this)).AddTo(disposables);
            TorqueCheck1.Subscribe(_ => ColumnChanged?.Invoke(this)).AddTo(disposables);
            TorqueCheck2.Subscribe(_ => ColumnChanged?.Invoke(this)).AddTo(disposables);
        }
    }

/// <summary>
/// CSVファイルの出力を制御するためのクラス
/// </summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class CsvMappingAttribute : Attribute
    {
        /// <summary>
        /// CSVの列位度合い
        /// </summary>
        public int Index { get; protected set; }

        /// <summary>
        /// CSVにマッピングされるプロパティ名のリソースキーを指します
        /// </summary>
        public string ResourceId { get; protected set; }

        /// <summary>
        /// CSVに出力されるフォーマット
        /// </summary>
        public string Format { get; protected set; }

        /// <summary>
        /// 言語によってデータ内容を変化させたい場合は<see langword="true"/>にして下さい
        /// </summary>
        public bool CultureSelect { get; protected set; }
        /// <summary>
        /// The only member with a public setter, so it is supplied as a named attribute argument;
        /// no use in this file sets it.
        /// </summary>
        public string Converter { get; set; }

        /// <summary>
        /// Only the index is required: CsvMapping(3, key) leaves the format empty and cultureSelect
        /// false. Index, ResourceId, Format and CultureSelect have protected setters, so outside a
        /// derived class they are fixed here.
        /// </summary>
        public CsvMappingAttribute(int index, string resourceId = "", string format = "", bool cultureSelect = default)
        {
            // Stores the arguments unchanged with no range check, so any index value, including
            // one repeated on another property, is accepted.
            this.Index = index;
            this.ResourceId = resourceId;
            this.Format = format;
            this.CultureSelect = cultureSelect;
        }
    }

    /// <summary>
    /// ツールエラー 動的エラーの型
    /// </summary>
    public class ToolErrorInfo : ReactiveModelBase, IPageGridInfo, ICsvData
    {
        public int Id { get; set; }
        /// <summary>
        /// Numeric receiver and tool numbers kept beside the string RecvNo and ToolNo; none of the
        /// four has a CSV mapping.
        /// </summary>
        public int RecvNo_ { get; set; }
        public int ToolNo_ { get; set; }

        public ReadOnlyReactiveProperty<bool> IsAlterRowColor { get; set; } = default;

        /// <summary>
        /// 行が選択された際の更新通知を行うためのフラグ
        /// </summary>
        [DisplayNameToHeader(Name = " "), ReadOnlyColumnSetting(false)] // 普通にチェックボックスと一致するように表示する。
        public ReactiveProperty<bool?> IsSelected { get; set; }

        /// <summary>
        /// Shown with a grid header but not mapped to CSV, whose columns start with RecvName at
        /// index 0.
        /// </summary>
        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.CmnColRecvNo), ResourceType = typeof(Resources.Properties.Resources))]
        public string RecvNo { get; set; }

        /// <summary>
        /// CSV columns 0 to 2 use the same receiver header keys and indexes as in
        /// CalibrationHistoryModel.
        /// </summary>
        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.CmnColRecvName), ResourceType = typeof(Resources.Properties.Resources)), CsvMapping(0, nameof(Resources.Properties.Resources.CmnCsvColRecvName))]
        public string RecvName { get; set; }

        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.CmnColRecvModel), ResourceType = typeof(Resources.Properties.Resources)), CsvMapping(1, nameof(Resources.Properties.Resources.CmnCsvColRecvModel))]
        public string RecvModel { get; set; }

        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.CmnColRecvIdentifier), ResourceType = typeof(Resources.Properties.Resources)), CsvMapping(2, nameof(Resources.Properties.Resources.CmnCsvColRecvIdentifier))]
        public string RecvInformation { get; set; }

        public string ToolNo { get; set; }

        /// <summary>
        /// Raw timestamp with no header or CSV attribute. The grid and CSV columns use DateStr and
        /// TimeStr, which this class does not derive from Time.
        /// </summary>
        public DateTime Time { get; set; }

        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.CmnColDate), ResourceType = typeof(Resources.Properties.Resources)), CsvMapping(3, nameof(Resources.Properties.Resources.CmnCsvColDate))]
        public string DateStr { get; set; }

        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.CmnColTime), ResourceType = typeof(Resources.Properties.Resources)), CsvMapping(4, nameof(Resources.Properties.Resources.CmnCsvColTime))]
        public string TimeStr { get; set; }

        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.ErrorLogColObject), ResourceType = typeof(Resources.Properties.Resources)), CsvMapping(5, nameof(Resources.Properties.Resources.ErrorLogCsvColObject))]
        public string Object { get; set; }

        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.ErrorLogColErrorCode), ResourceType = typeof(Resources.Properties.Resources)), CsvMapping(6, nameof(Resources.Properties.Resources.ErrorLogCsvColErrorCode))]
        public string ErrorCode { get; set; }

        [DisplayNameToHeader(Name = nameof(Resources.Properties.Resources.ErrorLogColContent), ResourceType = typeof(Resources.Properties.Resources)), CsvMapping(7, nameof(Resources.Properties.Resources.ErrorLogCsvColContent))]
        public string Description { get; set; }

        public ToolErrorInfo()
        {
            // 未使用
            var rp_reset_IsSelected = new ReactiveProperty<bool>(false);
            // Same constant-false row color flag as in TorqueCheckHistoryModel.
            this.IsAlterRowColor = rp_reset_IsSelected.ToReadOnlyReactiveProperty().AddTo(disposables);

            // Only IsSelected is created here; every other column is a plain property that the
            // code filling the row sets.
            IsSelected = new ReactiveProperty<bool?>(false).AddTo(disposables);
        }
    }
}
