using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace FasteningManager.DataContract.Entities
{
    /// <summary>
    /// Communication statistics snapshot for one receiver; the counts are ints and the ratio fields
    /// are doubles.
    /// </summary>
    [Table("T_LogStatsRecv")]
    [Microsoft.EntityFrameworkCore.Index(nameof(DateTime), nameof(RecvNo))]
    public class T_LogStatsRecv : T_EntityBase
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
        /// ログ欄No
        /// </summary>
        public int LogNo { get; set; }

        /// <summary>
        /// 日時
        /// </summary>
        public DateTime DateTime { get; set; }

        /// <summary>
        /// EtherAtlas送信パケット成功数
        /// </summary>
        public int EtherAtlasSendPacketS { get; set; }

        /// <summary>
        /// EtherAtlas送信パケット失敗数
        /// 応答なし
        /// </summary>
        public int EtherAtlasSendPacketE { get; set; }

        /// <summary>
        /// EtherAtlas受信パケット成功数
        /// </summary>
        public int EtherAtlasRecvPacketS { get; set; }

        /// <summary>
        /// EtherAtlas受信パケット失敗数
        /// </summary>
        public int EtherAtlasRecvPacketE { get; set; }

        /// <summary>
        /// EtherAtlas切断数
        /// </summary>
        public int EtherAtlasDisconnect { get; set; }

        /// <summary>
        /// EtherHttp送信パケット成功数
        /// </summary>
        public int EtherHttpSendPacketS { get; set; }

        /// <summary>
        /// EtherHttp送信パケット失敗数
        /// </summary>
        public int EtherHttpSendPacketE { get; set; }

        /// <summary>
        /// EtherHttp受信パケット成功数
        /// </summary>
        public int EtherHttpRecvPacketS { get; set; }

        /// <summary>
        /// EtherHttp受信パケット失敗数
        /// </summary>
        public int EtherHttpRecvPacketE { get; set; }

        /// <summary>
        /// EtherTls確立数
        /// </summary>
        public int EtherTlsEstablish { get; set; }

        /// <summary>
        /// EtherTls切断数
        /// </summary>
        public int EtherTlsDiscnnect { get; set; }

        /// <summary>
        /// RS232コマンド送信成功数
        /// </summary>
        public int RS232CommnadSendS { get; set; }

        /// <summary>
        /// RS232コマンド送信失敗数
        /// </summary>
        public int RS232CommnadSendE { get; set; }

        /// <summary>
        /// RS232コマンド受信成功数
        /// </summary>
        public int RS232CommnadRecv { get; set; }

        /// <summary>
        /// RS232Ack送信成功数
        /// </summary>
        public int RS232AckSned { get; set; }

        /// <summary>
        /// RS232Nak送信失敗数
        /// </summary>
        public int RS232NakSend { get; set; }

        /// <summary>
        /// RS232Ack受信成功数
        /// </summary>
        public int RS232AckRecv { get; set; }

        /// <summary>
        /// RS232Nak受信数
        /// </summary>
        public int RS232NakRecv { get; set; }

        /// <summary>
        /// RS232切断数
        /// </summary>
        public int RS232Discnnect { get; set; }

        /// <summary>
        /// 無線送信パケット
        /// </summary>
        public int WifiSnedPacket { get; set; }
        /// <summary>
        /// 無線受信パケット
        /// </summary>
        public int WifiRecvPacket { get; set; }

        /// <summary>
        /// 無線データパケット割合
        /// </summary>
        public double WifiDataPacket { get; set; }

        /// <summary>
        /// 無線管理パケット割合
        /// </summary>
        public double WifiMnmtPacket { get; set; }

        /// <summary>
        /// 無線切断数
        /// </summary>
        public int WifiDiscnnect { get; set; }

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
        public int TlsDisconnect { get; set; }

        /// <summary>
        /// Tls通信エラー
        /// </summary>
        public double TlsComErr { get; set; }

    }
}
