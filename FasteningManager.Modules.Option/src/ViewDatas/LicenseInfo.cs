namespace FasteningManager.Modules.Option.ViewDatas
{
    /// <summary>
    /// ライセンス情報
    /// </summary>
    public class LicenseInfo
    {
        /// <summary>
        /// モジュール名
        /// </summary>
        public string Module { get; set; }

        /// <summary>
        /// ライセンス情報
        /// </summary>
        public string Detail { get; set; }
    }
}
