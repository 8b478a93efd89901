namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// レシーバー関連定義値
    /// </summary>
    public static class RecvInfo
    {
        /// <summary>
        /// 最大接続可能数
        /// </summary>
        public const int MaxCount = 10;
    }
}
