/*
 * Stores receiver error log rows in T_LogRecvErr with T_LogRecvBase columns; its composite index
 * adds Id after DateTime and RecvNo.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace FasteningManager.DataContract.Entities
{
    [Table("T_LogRecvErr")]
    [Microsoft.EntityFrameworkCore.Index(nameof(DateTime), nameof(RecvNo), nameof(Id))]
    public class T_LogRecvErr : T_LogRecvBase
    {
    }
}
