using System.ComponentModel.DataAnnotations;
using FasteningManager.DataModels.DTOs.Defines;

namespace FasteningManager.DataModels.DTOs
{
    /// <summary>
    /// DoubleCheckの現在情報を担うクラス
    /// </summary>
    public class PageGridCheckedInfo
    {
        #region プロパティ

        /// <summary>
        /// 行ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// レシーバ管理番号
        /// </summary>
        public string RecvNo { get; set; }

        /// <summary>
        /// ツール管理番号
        /// </summary>
        public string ToolNo { get; set; }
        #endregion
    }

    /// <summary>
    /// 自動生成機能関連の設定を記録したもの
    /// </summary>
    public class AutoSetting
    {
        #region プロパティ

        /// <summary>
        /// 月間設定関連の週情報
        /// </summary>
        public MaintenanceWeekOfMonth WeekOfMonth { get; set; }

        /// <summary>
        /// 週間設定関連の曜日情報
        /// </summary>
        public MaintenanceDayOfWeek DayOfWeek { get; set; }

        /// <summary>
        /// 月間・週間設定関連の時刻情報
        /// </summary>
        public MaintenanceOclock Oclock { get; set; }
        #endregion
    }

    /// <summary>
    /// 定期生成機能関連の設定を記録したもの
    /// </summary>
    public class MaintenanceInformation
    {
        #region プロパティ

        /// <summary>
        /// 定期自動生成の有無
        /// </summary>
        public bool IsAuto { get; set; }

        /// <summary>
        /// 生成の頻度
        /// </summary>
        public MaintenanceFrequency Frequency { get; set; }

        /// <summary>
        /// 月間設定
        /// </summary>
        public AutoSetting Monthly { get; set; } = new AutoSetting();

        /// <summary>
        /// 週間設定
        /// </summary>
        public AutoSetting Weekly { get; set; } = new AutoSetting();

        /// <summary>
        /// CSVの保存先
        /// </summary>
        public string CsvSaveFolder { get; set; } = "";

        /// <summary>
        /// CSVのフォーマット
        /// </summary>
        public CsvFormat CsvFormat { get; set; }
        #endregion
    }
}
