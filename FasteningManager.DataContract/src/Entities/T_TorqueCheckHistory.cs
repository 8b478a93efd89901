/*
 * Stores torque check rows keyed by receiver and tool numbers, with a nullable DateTime and the
 * set torque and two check values kept as strings.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace FasteningManager.DataContract.Entities
{
    [Table("T_TorqueCheckHistory")]
    public class T_TorqueCheckHistory : T_EntityBase
    {
        public int RecvNo { get; set; }
        public int ToolNo { get; set; }
        public DateTime? DateTime { get; set; }
        public string SetTorque { get; set; }
        public string TorqueCheck1 { get; set; }
        public string TorqueCheck2 { get; set; }
    }
}
