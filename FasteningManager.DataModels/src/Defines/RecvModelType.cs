namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// 利用モデル種別
    /// </summary>    
    public enum RecvModelType
    {
        /// <summary>
        /// ハイスペック仕様
        /// </summary>
        HighSpec,

        /// <summary>
        /// 特定顧客向け仕様（ハイスペック仕様のサポートしないデータ一部サポート）
        /// </summary>
        Selrozo,

        /// <summary>
        /// 標準モデル仕様（ハイスペック仕様のサポートしないデータはサポートしない）
        /// </summary>
        Simple,

    }
}
