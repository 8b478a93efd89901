namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// コンフィグファイル設定値
    /// </summary>
    public static class ConfigInfo
    {
        /// <summary>
        /// ログイン用パスワード
        /// </summary>
        public const string LoginPassword = "LoginPassword";
    }
}
