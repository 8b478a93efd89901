/*
 * T_WaveData stores a byte array and a DataNum per row, each tied to a required
 * T_TighteningHistory through the T_TighteningHistoryId foreign key. WaveData is a separate
 * serializable class holding one sample of work time, angle, torque and total impact count.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FasteningManager.DataContract.Entities
{
    [Table("T_WaveData")]
    public class T_WaveData : T_EntityBase
    {
        public byte[] Data { get; set; }
        public int DataNum { get; set; }

        [Required]
        public T_TighteningHistory T_TighteningHistory { get; set; }
        public int T_TighteningHistoryId { get; set; }
    }

    [Serializable]
    public class WaveData
    {
        public double WorkTime { get; set; }
        public double TtngAngle { get; set; }
        public double TtngTrq { get; set; }
        public int TotalImpact { get; set; }
    }
}
