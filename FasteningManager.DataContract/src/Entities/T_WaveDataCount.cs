/*
 * Maps T_WaveDataCount, whose rows each hold a single integer Count.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace FasteningManager.DataContract.Entities
{
    [Table("T_WaveDataCount")]
    public class T_WaveDataCount : T_EntityBase
    {
        public int Count { get; set; }
    }
}
