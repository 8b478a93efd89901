/*
 * Stores tool log rows in T_LogTool using T_LogToolBase columns, with a composite index on
 * DateTime, RecvNo and ToolNo.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;

namespace FasteningManager.DataContract.Entities
{
    [Table("T_LogTool")]
    [Microsoft.EntityFrameworkCore.Index(nameof(DateTime), nameof(RecvNo), nameof(ToolNo))]
    public class T_LogTool : T_LogToolBase
    {
    }
}
