/*
 * Maps T_PagingErrorHistory rows, each holding a DataId plus an IsTool flag that defaults to
 * false.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace FasteningManager.DataContract.Entities
{
    [Table("T_PagingErrorHistory")]
    public class T_PagingErrorHistory : T_EntityBase
    {
        public int DataId { get; set; }
        public bool IsTool { get; set; } = false;
    }
}
