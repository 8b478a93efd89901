/*
 * Holds maintenance schedule settings as strings (frequency, week of month, day of week, hour)
 * plus CSV format and save folder; Auto is the only boolean field.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace FasteningManager.DataContract.Entities
{
    [Table("T_MaintenanceSetting")]
    public class T_MaintenanceSetting : T_EntityBase
    {
        public bool Auto { get; set; }
        public string Frequency { get; set; }
        public string WeekOfMonth { get; set; }
        public string DayOfWeek { get; set; }
        public string Oclock { get; set; }
        public string CsvFormat { get; set; }
        public string CsvSaveFolder { get; set; }
    }
}
