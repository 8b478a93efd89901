namespace FasteningManager.Core
{
    /// <summary>
    /// RESTスタティック定義クラス
    /// </summary>
    public static class RestStatics
    {
        /// <summary>
        /// プロトコル
        /// </summary>
        public const string Scheme = "https";

        /// <summary>
        /// ポート番号
        /// </summary>
        public const string Port = "45443";

        /// <summary>
        /// URIを生成する
        /// </summary>
        /// <param name="serverIp"></param>
        /// <param name="api"></param>
        /// <returns></returns>
        public static string GetUri(string serverIp, string api) => $"{Scheme}://{serverIp}:{Port}{api}";
    }
}
