using FasteningManager.DataModels.DTOs.Attributes;

namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// レシーバーモデル品番定義
    /// **********************
    /// 「EYF」と「R」の間の文字は使用しない文字のため、
    /// </summary>
    public enum ReceiverModelNames
    {
        /// <summary>
        /// 調査用デフォルト仕様
        /// </summary>
        [ReceiverModelType(RecvModelType.HighSpec)]
        EYFRW2,
        /// <summary>
        /// 特定顧客向け対応
        /// </summary>
        [ReceiverModelType(RecvModelType.Selrozo)]
        EYFRW2V01,

        /// <summary>
        /// シリアル仕様
        /// </summary>
        [ReceiverModelType(RecvModelType.Simple)]
        EYFRW1,
        /// <summary>
        /// シリアル仕様
        /// </summary>
        [ReceiverModelType(RecvModelType.Simple)]
        EYARW1,
    }
}
