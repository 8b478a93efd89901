using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FasteningManager.DataContract.Entities
{
    /// <summary>
    /// Calibration and maintenance record for one tool under one receiver, holding identity, usage
    /// totals and calibration dates.
    /// </summary>
    [Table("T_CalibrationHistory")]
    public class T_CalibrationHistory : T_EntityBase
    {
        /// <summary>
        /// レシーバ番号
        /// </summary>
        public int RecvNo { get; set; }

        /// <summary>
        /// ツール番号
        /// </summary>
        public int ToolNo { get; set; }

        /// <summary>
        /// レシーバー管理名
        /// </summary>
        public string RecvName { get; set; }

        /// <summary>
        /// コントローラの番号
        /// </summary>
        public int TighteningToolNo { get; set; }

        /// <summary>
        /// レシーバー型式
        /// </summary>
        public string RecvModel { get; set; }

        /// <summary>
        /// ツール型式
        /// </summary>
        public string ToolModel { get; set; }

        /// <summary>
        /// レシーバー製造番号
        /// </summary>
        public string RecvSerial { get; set; }

        /// <summary>
        /// ツール製造番号
        /// </summary>
        public string ToolIdentifier { get; set; }

        /// <summary>
        /// COM系機番号
        /// </summary>
        public string ComIdentifier { get; set; }

        /// <summary>
        /// BT系製造年月(YYYYMM)
        /// </summary>
        public string BatteryMfgDate { get; set; }

        /// <summary>
        /// 総作業時間
        /// </summary>
        public double? TotalWorkTime { get; set; }

        /// <summary>
        /// 総インパクタ作動時間
        /// </summary>
        public double? TotalImpactTime { get; set; }

        /// <summary>
        /// 総インパクタ作動回数
        /// </summary>
        public double? TotalImpactScrewCount { get; set; }

        /// <summary>
        /// 総締付け回数
        /// </summary>
        public double? TotalScrewCount { get; set; }

        #region 校正情報

        /// <summary>
        /// 前回校正日
        /// </summary>
        public string CalibrationDate { get; set; }

        /// <summary>
        /// 次回校正予定日
        /// </summary>
        public string NextCalibration { get; set; }

        /// <summary>
        /// 使用開始日
        /// </summary>
        public string CalibListColUseStartDate { get; set; }

        /// <summary>
        /// 前回修理日
        /// </summary>
        public string LastUsedDate { get; set; }

        /// <summary>
        /// 備考
        /// </summary>
        public string MemoList { get; set; }

        #endregion
    }
}
