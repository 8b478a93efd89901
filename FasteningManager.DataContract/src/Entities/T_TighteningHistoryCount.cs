/*
 * Maps T_TighteningHistoryCount, a table whose rows hold a single integer Count.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace FasteningManager.DataContract.Entities
{
    [Table("T_TighteningHistoryCount")]
    public class T_TighteningHistoryCount : T_EntityBase
    {
        public int Count { get; set; }
    }
}
