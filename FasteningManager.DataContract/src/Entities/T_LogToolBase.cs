using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace FasteningManager.DataContract.Entities
{
    /// <summary>
    /// Shared columns for tool-level log rows, identified by the receiver and tool numbers
    /// together.
    /// </summary>
    public class T_LogToolBase : T_EntityBase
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
        /// イベントコード
        /// </summary>
        public string EventCode { get; set; }

        /// <summary>
        /// ログ内容
        /// </summary>
        public string LogText { get; set; }

    }
}
