namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// Error codes shared across layers.
    /// </summary>
    public static class CommonLiterals
    {
        /// <summary>
        /// SQLite DB ディスクフル時のエラーコード
        /// </summary>
        /// <remarks>SQLite DB ディスクフル時のエラーコードは 13</remarks>
        public const int SqliteErrorDiskFull = 13;
    }
}
