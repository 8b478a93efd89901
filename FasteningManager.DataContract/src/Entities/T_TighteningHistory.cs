using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using System.ComponentModel.DataAnnotations;

namespace FasteningManager.DataContract.Entities
{
    /// <summary>
    /// One tightening result from a tool, plus identity copies of the receiver and tool taken at
    /// the time it was collected.
    /// </summary>
    [Table("T_TighteningHistory")]
    [Microsoft.EntityFrameworkCore.Index(nameof(DateTime), nameof(RecvNo), nameof(ToolNo))]
    public class T_TighteningHistory : T_EntityBase
    {
        /// <summary>
        /// あろまレシーバ管理番号
        /// </summary>
        public int RecvNo { get; set; }

        /// <summary>
        /// あろまレシーバー型式
        /// </summary>
        public string RecvModel { get; set; }

        /// <summary>
        /// あろまレシーバー管理名
        /// </summary>
        public string RecvName { get; set; }

        /// <summary>
        /// レシーバー製造番号
        /// </summary>
        public string RecvSerial { get; set; }

        /// <summary>
        /// 締付け結果シーケンス番号
        /// </summary>
        public int SeqNo { get; set; }

        /// <summary>
        /// あろまレシーバ管理配下ツール番号
        /// </summary>
        public int ToolNo { get; set; }

        /// <summary>
        /// ツール型式
        /// </summary>
        public string ToolModel { get; set; }

        /// <summary>
        /// ツール製造番号
        /// </summary>
        public string ToolIdentifier { get; set; }

        /// <summary>
        /// COM系株番
        /// </summary>
        public string ComIdentifier { get; set; }

        /// <summary>
        /// コントロールモード
        /// </summary>
        public int? ControlMode { get; set; }

        /// <summary>
        /// カウント
        /// </summary>
        public int? Count { get; set; }

        /// <summary>
        /// バッチ数
        /// </summary>
        public int? BatchNum { get; set; }

        /// <summary>
        /// バッチカウント
        /// </summary>
        public int? BatchCount { get; set; }

        /// <summary>
        /// トルクプログラム番号
        /// </summary>
        public int? TighteningPgNo { get; set; }

        /// <summary>
        /// 締付日時
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// 締結判定（OK:1,NOK:0）
        /// </summary>
        public int? OkNok { get; set; }

        /// <summary>
        /// NOK内容
        /// </summary>
        public string NokMessage { get; set; }

        /// <summary>
        /// 締付方向（正逆）
        /// </summary>
        public int? FwdRev { get; set; }

        /// <summary>
        /// しめ付けそうとの電流値
        /// </summary>
        public double? ShutoffTrq { get; set; }

        /// <summary>
        /// 上限トルク値
        /// </summary>
        public double? UpperTrq { get; set; }

        /// <summary>
        /// 下限トルク値
        /// </summary>
        public double? LowerTrq { get; set; }

        /// <summary>
        /// 締付け条件のトルク値
        /// </summary>
        public double? ResultTrq { get; set; }

        /// <summary>
        /// 実測トルク
        /// </summary>
        public double? OffsetCt { get; set; }

        /// <summary>
        /// 締付け条件の実測トルク
        /// </summary>
        public double? OffsetDt { get; set; }

        /// <summary>
        /// 目標トルク変換後上限トルク値
        /// </summary>
        public double? ConvUpperTrq { get; set; }

        /// <summary>
        /// 目標トルク変換後下限トルク値
        /// </summary>
        public double? ConvLowerTrq { get; set; }

        /// <summary>
        /// 目標トルク変換後締付けトルク値
        /// </summary>
        public double? ConvResultTrq { get; set; }

        /// <summary>
        /// 実測トルク変換後締付けトルク値
        /// </summary>
        public double? CollectConvTrq { get; set; }

        /// <summary>
        /// しめ付け上限空転角度
        /// </summary>
        public double? UpperNoLoadAng { get; set; }

        /// <summary>
        /// しめ付け下限空転角度
        /// </summary>
        public double? LowerNoLoadAng { get; set; }

        /// <summary>
        /// 締付け空転角度
        /// </summary>
        public double? NoLoadAng { get; set; }

        /// <summary>
        /// しめ付け座角度上限
        /// </summary>
        public double? UpperSeatedAng { get; set; }

        /// <summary>
        /// しめ付け座角度下限
        /// </summary>
        public double? LowerSeatedAng { get; set; }

        /// <summary>
        /// 締付け座角度
        /// </summary>
        public double? SeatedAng { get; set; }

        /// <summary>
        /// 打撃回数（合計近似値）
        /// </summary>
        public int? ImpactCount { get; set; }

        /// <summary>
        /// 締付け上限回転パルス数
        /// </summary>
        public double? UpperRoundPulse { get; set; }

        /// <summary>
        /// 締付け下限回転パルス数
        /// </summary>
        public double? LowerRoundPulse { get; set; }

        /// <summary>
        /// 締付け回転パルス数
        /// </summary>
        public double? RoundPulse { get; set; }

        /// <summary>
        /// しめ付け上限作業時間
        /// </summary>
        public double? UpperTtngTime { get; set; }

        /// <summary>
        /// しめ付け下限作業時間
        /// </summary>
        public double? LowerTtngTime { get; set; }

        /// <summary>
        /// 作業時間
        /// </summary>
        public double? WorkTime { get; set; }

        /// <summary>
        /// 締付け作業時間
        /// </summary>
        public double? TtngTime { get; set; }

        /// <summary>
        /// バッテリー残量
        /// </summary>
        public int? BatteryLevel { get; set; }

        /// <summary>
        /// エラー内容
        /// </summary>
        public string ErrMessage { get; set; }

        #region 早見ビュー上との値
        /// <summary>
        /// 総作業時間
        /// </summary>
        public double? TotalWorkTime { get; set; }

        /// <summary>
        /// 総インパクタON時間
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

        /// <summary>
        /// BT系の製造年月(YYYYMM)
        /// </summary>
        public string BatteryMfgDate { get; set; }
        #endregion
    }
}
