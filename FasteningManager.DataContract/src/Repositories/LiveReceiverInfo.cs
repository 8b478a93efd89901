using System.Net;

namespace FasteningManager.DataContract.Repositories
{
    /// <summary>
    /// Describes a receiver found on the network by a live search, as raised through the
    /// ReceiverFound event.
    /// </summary>
    public class LiveReceiverInfo
    {
        /// <summary>
        /// あろまレシーバー名
        /// </summary>
        public string RecvName { get; set; }

        /// <summary>
        /// レシーバータイプ
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        /// シリアル
        /// </summary>
        public string Serial { get; set; }

        /// <summary>
        /// IPアドレス
        /// </summary>
        public IPAddress IpAddr { get; set; } = IPAddress.None;

    }
}
