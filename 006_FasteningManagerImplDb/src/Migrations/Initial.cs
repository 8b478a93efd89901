using Microsoft.EntityFrameworkCore.Migrations;

namespace FasteningManager.Impl.Db.Migrations
{
    public partial class Initial : Migration
    {
        /// <summary>
        /// Reverts this migration by dropping its tables, so all data they hold is lost and the
        /// schema must be rebuilt by reapplying Up.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(name: "T_AppSetting");
            migrationBuilder.DropTable(name: "T_CalibrationHistory");
            migrationBuilder.DropTable(name: "T_CollectSequence");
            migrationBuilder.DropTable(name: "T_LogRecv");
            migrationBuilder.DropTable(name: "T_LogRecvErr");
            migrationBuilder.DropTable(name: "T_LogStatsRecv");
            migrationBuilder.DropTable(name: "T_LogStatsTool");
            migrationBuilder.DropTable(name: "T_LogTool");
            migrationBuilder.DropTable(name: "T_LogToolErr");
            migrationBuilder.DropTable(name: "T_RecvSetting");
            migrationBuilder.DropTable(name: "T_TorqueCheckHistory");
            migrationBuilder.DropTable(name: "T_WaveData");
            // Keep this drop after any table that references it, since enforced foreign keys block
            // dropping a referenced table first.
            migrationBuilder.DropTable(name: "T_TighteningHistory");

        }
    }
}
