using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FasteningManager.DataContract.Entities
{
    /// <summary>
    /// Remembers how far collection has got for one receiver and tool pair, with one counter per
    /// stream (tightening results, logs and statistics logs), so a later collection can resume from
    /// these values.
    /// </summary>
    [Table("T_CollectSequence")]
    public class T_CollectSequence : T_EntityBase
    {
        /// <summary>
        /// レシーバー番号
        /// </summary>
        public int RecvNo { get; set; }

        /// <summary>
        /// ツール番号
        /// </summary>
        public int ToolNo { get; set; }

        /// <summary>
        /// 締付けシーケンス番号
        /// </summary>
        public int TtngSeqNo { get; set; }

        /// <summary>
        /// ログシーケンス番号
        /// </summary>
        public int LogSeqNo { get; set; }

        /// <summary>
        /// 統計ログシーケンス番号
        /// </summary>
        public int LogStatsSeqNo { get; set; }

    }
}
