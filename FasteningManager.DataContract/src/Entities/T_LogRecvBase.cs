using System;

namespace FasteningManager.DataContract.Entities
{
    /// <summary>
    /// Shared columns for receiver-level log rows, so ordinary and error logs keep the same shape
    /// while living in separate tables.
    /// </summary>
    public class T_LogRecvBase : T_EntityBase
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
        /// ログレベル
        /// </summary>
        public string LogLevel { get; set; }

        /// <summary>
        /// イベントコード
        /// </summary>
        public string EventCode { get; set; }

        /// <summary>
        /// ログ内容
        /// </summary>
        public string LogText { get; set; }

    }
}
