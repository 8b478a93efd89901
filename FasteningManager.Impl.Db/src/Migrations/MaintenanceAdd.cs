/*
 * Adds three standalone SQLite tables to the schema: a maintenance history table, a maintenance
 * settings table, and a table holding one integer count per row. Entity Framework Core runs Up
 * when migrating forward and Down when reverting, and the designer partial records the full model
 * as it stands after this step.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Migrations;
using System;

namespace FasteningManager.Impl.Db.Migrations
{
    public partial class MaintenanceAdd : Migration
    {
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The Sqlite:Autoincrement annotation makes SQLite use AUTOINCREMENT, so an Id freed
            // by a deleted row is not reused.
            migrationBuilder.CreateTable(
                name: "T_MaintenanceHistory",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DateTime = table.Column<DateTime>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_T_MaintenanceHistory", x => x.Id);
                });

            // Auto is a bool stored as INTEGER 0 or 1. The schedule fields are nullable TEXT, so a
            // row may hold only the Auto flag.
            migrationBuilder.CreateTable(
                name: "T_MaintenanceSetting",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Auto = table.Column<bool>(type: "INTEGER", nullable: false),
                    Frequency = table.Column<string>(type: "TEXT", nullable: true),
                    Oclock = table.Column<string>(type: "TEXT", nullable: true),
                    WeekOfMonth = table.Column<string>(type: "TEXT", nullable: true),
                    DayOfWeek = table.Column<string>(type: "TEXT", nullable: true),
                    CsvFormat = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_T_MaintenanceSetting", x => x.Id);
                });

            // Count is a non-null integer, with no foreign key or index linking it to
            // T_TighteningHistory.
            migrationBuilder.CreateTable(
                name: "T_TighteningHistoryCount",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Count = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_T_TighteningHistoryCount", x => x.Id);
                });
        }

        /// <summary>
        /// Down drops only the tables Up created, deleting their rows. No foreign keys join these
        /// three tables, so the drop order does not matter.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            migrationBuilder.DropTable(
                name: "T_MaintenanceHistory");

            migrationBuilder.DropTable(
                name: "T_MaintenanceSetting");

            migrationBuilder.DropTable(
                name: "T_TighteningHistoryCount");
        }
    }
}
