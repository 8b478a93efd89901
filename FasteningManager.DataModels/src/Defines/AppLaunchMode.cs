namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// アプリ起動モード
    /// </summary>
    public enum AppLaunchMode : int
    {
        /// <summary>
        /// 通常モード
        /// </summary>
        Normal,
        /// <summary>
        /// メンテナンスモード
        /// </summary>
        Maintenance,
    }
}
