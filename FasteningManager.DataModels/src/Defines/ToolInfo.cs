namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// ツール関連定義値
    /// </summary>
    public static class ToolInfo
    {
        /// <summary>
        /// 最大接続可能数
        /// </summary>
        public const int MaxCount = 8;
    }
}
