namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// アプリケーション基本情報
    /// </summary>
    public static class AppInfo
    {
        /// <summary>
        /// 初期パスワード
        /// </summary>
        public const string InitialPassword = "INITIAL_PASSWORD";

        /// <summary>
        /// DOSコマンドでリターンするコード
        /// </summary>
        public const int UID = 1003017388;
    }
}
