/*
 * Maps T_MaintenanceHistory, where each row holds a single DateTime besides Id.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace FasteningManager.DataContract.Entities
{
    [Table("T_MaintenanceHistory")]
    public class T_MaintenanceHistory : T_EntityBase
    {
        public DateTime DateTime { get; set; }
    }
}
