namespace FasteningManager.DataModels.DTOs.Defines
{
    /// <summary>
    /// 定数定義
    /// </summary>
    public static class DispLiterals
    {
        /// <summary>
        /// サポートしないデータの表示（画面表示用）
        /// </summary>
        public const string NotSupportData = "-";

    }
}
