/*
 * Maps receiver log rows to table T_LogRecv, with T_LogRecvBase columns and a composite index on
 * DateTime then RecvNo.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace FasteningManager.DataContract.Entities
{
    [Table("T_LogRecv")]
    [Microsoft.EntityFrameworkCore.Index(nameof(DateTime), nameof(RecvNo))]
    public class T_LogRecv: T_LogRecvBase
    {
    }
}
