using FasteningManager.DataModels.DTOs.Attributes;

namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// データグリッドの情報を表す定数定義
    /// </summary>
    public enum PageDataGridType
    {
        /// <summary>
        /// ページネーション未使用
        /// </summary>
        [PageGridTypeAddition(ItemsParPage = 1)]
        None,

        /// <summary>
        /// 締結データ一時要求
        /// </summary>
        [PageGridTypeAddition(ItemsParPage = 100)]
        Tightening,

        /// <summary>
        /// エラー発生データ一時要求
        /// </summary>
        [PageGridTypeAddition(ItemsParPage = 100)]
        ErrorLog,

        /// <summary>
        /// キャリブレーション履歴要求
        /// </summary>
        [PageGridTypeAddition(ItemsParPage = 10)]
        Calibrate,

        /// <summary>
        /// トルクチェック履歴要求
        /// </summary>
        [PageGridTypeAddition(ItemsParPage = 10)]
        TorqueCheck,
    }
}
