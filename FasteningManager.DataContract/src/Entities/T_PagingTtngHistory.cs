/*
 * Maps T_PagingTtngHistory rows, each holding only an integer DataId besides Id.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace FasteningManager.DataContract.Entities
{
    [Table("T_PagingTtngHistory")]
    public class T_PagingTtngHistory : T_EntityBase
    {
        public int DataId { get; set; }
    }
}
