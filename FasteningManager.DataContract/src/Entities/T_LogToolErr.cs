/*
 * Stores tool error log rows in T_LogToolErr; its index keeps the T_LogTool column order and adds
 * Id as a fourth column.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace FasteningManager.DataContract.Entities
{
    [Table("T_LogToolErr")]
    [Microsoft.EntityFrameworkCore.Index(nameof(DateTime), nameof(RecvNo), nameof(ToolNo), nameof(Id))]
    public class T_LogToolErr : T_LogToolBase
    {
    }
}
