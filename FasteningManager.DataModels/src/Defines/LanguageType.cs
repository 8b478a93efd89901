namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// リソースファイル
    /// </summary>
    public enum LanguageType
    {
        /// <summary>
        /// 日本語
        /// </summary>
        Japanese = 0,

        /// <summary>
        /// 英語
        /// </summary>
        English
    }
}
