using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace FasteningManager.DataContract.Entities
{
    /// <summary>
    /// Per-tool wireless and TLS statistics snapshot, indexed by time, receiver and tool for
    /// filtered queries.
    /// </summary>
    [Table("T_LogStatsTool")]
    [Microsoft.EntityFrameworkCore.Index(nameof(DateTime), nameof(RecvNo), nameof(ToolNo))]
    public class T_LogStatsTool : T_EntityBase
    {

        /// <summary>
        /// レシーバ番号
        /// </summary>
        public int RecvNo { get; set; }

        /// <summary>
        /// レシーバー型式
        /// </summary>
        public string RecvModel { get; set; }

        /// <summary>
        /// レシーバー管理名
        /// </summary>
        public string RecvName { get; set; }

        /// <summary>
        /// レシーバー製造番号
        /// </summary>
        public string RecvSerial { get; set; }

        /// <summary>
        /// ツール番号
        /// </summary>
        public int ToolNo { get; set; }

        /// <summary>
        /// ログ欄No
        /// </summary>
        public int LogNo { get; set; }

        /// <summary>
        /// 日時
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// Mac送信パケット
        /// </summary>
        public int MacSendPacket { get; set; }

        /// <summary>
        /// Mac受信パケット
        /// </summary>
        public int MacRecvPacket { get; set; }

        /// <summary>
        /// Macデータパケット割合
        /// </summary>
        public double MacDataPacket { get; set; }

        /// <summary>
        /// Mac管理パケット割合
        /// </summary>
        public double MacMnmtPacket { get; set; }

        /// <summary>
        /// Mac物理速度
        /// </summary>
        public double MacPhySpeed { get; set; }

        /// <summary>
        /// Mac切断数
        /// </summary>
        public int MacDiscnnect { get; set; }

        /// <summary>
        /// Tls送信パケット
        /// </summary>
        public int TlsSendPacket { get; set; }
        /// <summary>
        /// Tls受信パケット
        /// </summary>
        public int TlsRecvPacket { get; set; }

        /// <summary>
        /// Tls切断
        /// </summary>
        public int TlsDiscnnect { get; set; }

        /// <summary>
        /// Tls通信エラー
        /// </summary>
        public double TlsComErr { get; set; }

        /// <summary>
        /// 無線チャンネル
        /// </summary>
        public string WifiChannel { get; set; }
    }
}
