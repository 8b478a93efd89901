/*
 * An Entity Framework Core migration that builds the SQLite schema from nothing: thirteen tables,
 * each keyed by an auto-incrementing integer Id, then the indexes that serve their lookups. Up
 * creates every table first and adds indexes only after all tables exist. T_WaveData is the only
 * table with a reference to another, pointing at T_TighteningHistory rows. Down removes all
 * thirteen tables and their data, dropping T_WaveData before the table it references. EF Core runs
 * Up when this migration is applied and Down when the database is rolled back past it.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

namespace FasteningManager.Impl.Db.Migrations
{
    public partial class Initial : Migration
    {
        /// <summary>
        /// Creates the tables of the model in Initial.Designer.cs; later migrations alter them.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // The Sqlite:Autoincrement annotation, used on the Id of every table here, makes
            // SQLite declare the key INTEGER PRIMARY KEY AUTOINCREMENT. New ids keep rising past
            // the largest id ever issued, so an id freed by a delete is not given out again. This
            // table holds four generic nullable text columns plus Identifier. Identifier has no
            // index or unique constraint, so a lookup by it scans the table and two rows may share
            // a value.
            migrationBuilder.CreateTable(
                name: "T_AppSetting",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    ColA = table.Column<string>(type: "TEXT", nullable: true),
                    ColB = table.Column<string>(type: "TEXT", nullable: true),
                    ColC = table.Column<string>(type: "TEXT", nullable: true),
                    ColD = table.Column<string>(type: "TEXT", nullable: true),
                    Identifier = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    // The key is the only constraint on the table, so every other column may
                    // repeat or be null.
                    table.PrimaryKey("PK_T_AppSetting", x => x.Id);
                });

            // The date-like columns here, such as BatteryMfgDate, CalibrationDate, LastUsedDate
            // and NextCalibration, are strings, not DateTime. Sorting or comparing them in SQL is
            // therefore a text comparison. For example, "9" sorts after "10", so ordering works
            // only if every writer uses one fixed-width format. RecvNo, TighteningToolNo and
            // ToolNo are required. The three totals are nullable REAL values.
            migrationBuilder.CreateTable(
                name: "T_CalibrationHistory",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    BatteryMfgDate = table.Column<string>(type: "TEXT", nullable: true),
                    CalibListColUseStartDate = table.Column<string>(type: "TEXT", nullable: true),
                    CalibrationDate = table.Column<string>(type: "TEXT", nullable: true),
                    ComIdentifier = table.Column<string>(type: "TEXT", nullable: true),
                    LastUsedDate = table.Column<string>(type: "TEXT", nullable: true),
                    MemoList = table.Column<string>(type: "TEXT", nullable: true),
                    NextCalibration = table.Column<string>(type: "TEXT", nullable: true),
                    RecvModel = table.Column<string>(type: "TEXT", nullable: true),
                    RecvName = table.Column<string>(type: "TEXT", nullable: true),
                    RecvNo = table.Column<int>(type: "INTEGER", nullable: false),
                    RecvSerial = table.Column<string>(type: "TEXT", nullable: true),
                    TighteningToolNo = table.Column<int>(type: "INTEGER", nullable: false),
                    ToolIdentifier = table.Column<string>(type: "TEXT", nullable: true),
                    ToolModel = table.Column<string>(type: "TEXT", nullable: true),
                    ToolNo = table.Column<int>(type: "INTEGER", nullable: false),
                    TotalImpactTime = table.Column<double>(type: "REAL", nullable: true),
                    TotalScrewCount = table.Column<double>(type: "REAL", nullable: true),
                    TotalWorkTime = table.Column<double>(type: "REAL", nullable: true)
                },
                constraints: table =>
                {
                    // No index is created for this table beyond its key, so a query filtering on
                    // RecvNo or ToolNo reads every row.
                    table.PrimaryKey("PK_T_CalibrationHistory", x => x.Id);
                });

            // All six integer columns are NOT NULL with no database default, so each insert must
            // supply every one. No unique constraint covers RecvNo and ToolNo, so the schema
            // allows several rows for the same pair, and code reading them must decide which row
            // counts.
            migrationBuilder.CreateTable(
                name: "T_CollectSequence",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    LogSeqNo = table.Column<int>(type: "INTEGER", nullable: false),
                    LogStatsSeqNo = table.Column<int>(type: "INTEGER", nullable: false),
                    RecvNo = table.Column<int>(type: "INTEGER", nullable: false),
                    ToolNo = table.Column<int>(type: "INTEGER", nullable: false),
                    TtngSeqNo = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_T_CollectSequence", x => x.Id);
                });

            // DateTime is stored as TEXT. EF Core's SQLite provider writes DateTime values as
            // ISO-style text, so text order follows time order as long as every value goes through
            // that same conversion. Only LogNo and RecvNo are required besides Id.
            migrationBuilder.CreateTable(
                name: "T_LogRecv",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DateTime = table.Column<DateTime>(type: "TEXT", nullable: true),
                    EventCode = table.Column<string>(type: "TEXT", nullable: true),
                    LogLevel = table.Column<string>(type: "TEXT", nullable: true),
                    LogNo = table.Column<int>(type: "INTEGER", nullable: false),
                    LogText = table.Column<string>(type: "TEXT", nullable: true),
                    RecvModel = table.Column<string>(type: "TEXT", nullable: true),
                    RecvName = table.Column<string>(type: "TEXT", nullable: true),
                    RecvNo = table.Column<int>(type: "INTEGER", nullable: false),
                    RecvSerial = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_T_LogRecv", x => x.Id);
                });

            // The column set is identical to T_LogRecv. No foreign key links the two tables, so
            // any relation between their rows rests only on matching values such as RecvNo and
            // LogNo.
            migrationBuilder.CreateTable(
                name: "T_LogRecvErr",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DateTime = table.Column<DateTime>(type: "TEXT", nullable: true),
                    EventCode = table.Column<string>(type: "TEXT", nullable: true),
                    LogLevel = table.Column<string>(type: "TEXT", nullable: true),
                    LogNo = table.Column<int>(type: "INTEGER", nullable: false),
                    LogText = table.Column<string>(type: "TEXT", nullable: true),
                    RecvModel = table.Column<string>(type: "TEXT", nullable: true),
                    RecvName = table.Column<string>(type: "TEXT", nullable: true),
                    RecvNo = table.Column<int>(type: "INTEGER", nullable: false),
                    RecvSerial = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_T_LogRecvErr", x => x.Id);
                });

            // Every counter column is NOT NULL. Only DateTime and the four Recv text columns
            // accept null, so an insert must give a value for each counter. TlsComErr,
            // WifiDataPacket and WifiMnmtPacket are REAL while the other counters are INTEGER, and
            // the mapped properties must keep those types. Column names must stay exactly as
            // written: renaming one in the model without a matching migration leaves EF querying a
            // column that does not exist.
            migrationBuilder.CreateTable(
                name: "T_LogStatsRecv",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DateTime = table.Column<DateTime>(type: "TEXT", nullable: true),
                    EtherAtlasDisconnect = table.Column<int>(type: "INTEGER", nullable: false),
                    EtherAtlasRecvPacketE = table.Column<int>(type: "INTEGER", nullable: false),
                    EtherAtlasRecvPacketS = table.Column<int>(type: "INTEGER", nullable: false),
                    EtherAtlasSendPacketE = table.Column<int>(type: "INTEGER", nullable: false),
                    EtherAtlasSendPacketS = table.Column<int>(type: "INTEGER", nullable: false),
                    EtherHttpRecvPacketE = table.Column<int>(type: "INTEGER", nullable: false),
                    EtherHttpRecvPacketS = table.Column<int>(type: "INTEGER", nullable: false),
                    EtherHttpSendPacketE = table.Column<int>(type: "INTEGER", nullable: false),
                    EtherHttpSendPacketS = table.Column<int>(type: "INTEGER", nullable: false),
                    EtherTlsDiscnnect = table.Column<int>(type: "INTEGER", nullable: false),
                    EtherTlsEstablish = table.Column<int>(type: "INTEGER", nullable: false),
                    LogNo = table.Column<int>(type: "INTEGER", nullable: false),
                    RS232AckRecv = table.Column<int>(type: "INTEGER", nullable: false),
                    RS232AckSned = table.Column<int>(type: "INTEGER", nullable: false),
                    RS232CommnadRecv = table.Column<int>(type: "INTEGER", nullable: false),
                    RS232CommnadSendE = table.Column<int>(type: "INTEGER", nullable: false),
                    RS232CommnadSendS = table.Column<int>(type: "INTEGER", nullable: false),
                    RS232Discnnect = table.Column<int>(type: "INTEGER", nullable: false),
                    RS232NakRecv = table.Column<int>(type: "INTEGER", nullable: false),
                    RS232NakSend = table.Column<int>(type: "INTEGER", nullable: false),
                    RecvModel = table.Column<string>(type: "TEXT", nullable: true),
                    RecvName = table.Column<string>(type: "TEXT", nullable: true),
                    RecvNo = table.Column<int>(type: "INTEGER", nullable: false),
                    RecvSerial = table.Column<string>(type: "TEXT", nullable: true),
                    TlsComErr = table.Column<double>(type: "REAL", nullable: false),
                    TlsDisconnect = table.Column<int>(type: "INTEGER", nullable: false),
                    TlsRecvPacket = table.Column<int>(type: "INTEGER", nullable: false),
                    TlsSendPacket = table.Column<int>(type: "INTEGER", nullable: false),
                    WifiDataPacket = table.Column<double>(type: "REAL", nullable: false),
                    WifiDiscnnect = table.Column<int>(type: "INTEGER", nullable: false),
                    WifiMnmtPacket = table.Column<double>(type: "REAL", nullable: false),
                    WifiRecvPacket = table.Column<int>(type: "INTEGER", nullable: false),
                    WifiSnedPacket = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_T_LogStatsRecv", x => x.Id);
                });

            // This table has the same shape as T_LogStatsRecv but is per tool, adding a required
            // ToolNo. It has its own counter set. MacDataPacket, MacMnmtPacket, MacPhySpeed and
            // TlsComErr are REAL, and WifiChannel is nullable text rather than a number.
            migrationBuilder.CreateTable(
                name: "T_LogStatsTool",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DateTime = table.Column<DateTime>(type: "TEXT", nullable: true),
                    LogNo = table.Column<int>(type: "INTEGER", nullable: false),
                    MacDataPacket = table.Column<double>(type: "REAL", nullable: false),
                    MacDiscnnect = table.Column<int>(type: "INTEGER", nullable: false),
                    MacMnmtPacket = table.Column<double>(type: "REAL", nullable: false),
                    MacPhySpeed = table.Column<double>(type: "REAL", nullable: false),
                    MacRecvPacket = table.Column<int>(type: "INTEGER", nullable: false),
                    MacSendPacket = table.Column<int>(type: "INTEGER", nullable: false),
                    RecvModel = table.Column<string>(type: "TEXT", nullable: true),
                    RecvName = table.Column<string>(type: "TEXT", nullable: true),
                    RecvNo = table.Column<int>(type: "INTEGER", nullable: false),
                    RecvSerial = table.Column<string>(type: "TEXT", nullable: true),
                    TlsComErr = table.Column<double>(type: "REAL", nullable: false),
                    TlsDiscnnect = table.Column<int>(type: "INTEGER", nullable: false),
                    TlsRecvPacket = table.Column<int>(type: "INTEGER", nullable: false),
                    TlsSendPacket = table.Column<int>(type: "INTEGER", nullable: false),
                    ToolNo = table.Column<int>(type: "INTEGER", nullable: false),
                    WifiChannel = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_T_LogStatsTool", x => x.Id);
                });

            // The columns match T_LogRecv, with a required ToolNo added and LogLevel left out, so
            // tool log rows carry no level value.
            migrationBuilder.CreateTable(
                name: "T_LogTool",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DateTime = table.Column<DateTime>(type: "TEXT", nullable: true),
                    EventCode = table.Column<string>(type: "TEXT", nullable: true),
                    LogNo = table.Column<int>(type: "INTEGER", nullable: false),
                    LogText = table.Column<string>(type: "TEXT", nullable: true),
                    RecvModel = table.Column<string>(type: "TEXT", nullable: true),
                    RecvName = table.Column<string>(type: "TEXT", nullable: true),
                    RecvNo = table.Column<int>(type: "INTEGER", nullable: false),
                    RecvSerial = table.Column<string>(type: "TEXT", nullable: true),
                    ToolNo = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_T_LogTool", x => x.Id);
                });

            // The column set is identical to T_LogTool, and no key ties the two tables together.
            migrationBuilder.CreateTable(
                name: "T_LogToolErr",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DateTime = table.Column<DateTime>(type: "TEXT", nullable: true),
                    EventCode = table.Column<string>(type: "TEXT", nullable: true),
                    LogNo = table.Column<int>(type: "INTEGER", nullable: false),
                    LogText = table.Column<string>(type: "TEXT", nullable: true),
                    RecvModel = table.Column<string>(type: "TEXT", nullable: true),
                    RecvName = table.Column<string>(type: "TEXT", nullable: true),
                    RecvNo = table.Column<int>(type: "INTEGER", nullable: false),
                    RecvSerial = table.Column<string>(type: "TEXT", nullable: true),
                    ToolNo = table.Column<int>(type: "INTEGER", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_T_LogToolErr", x => x.Id);
                });

            // Every connection field is nullable text. RecvNo is the only required value besides
            // Id, and it has no unique constraint or index. The schema therefore allows more than
            // one settings row for the same RecvNo, and a lookup by RecvNo scans the table.
            migrationBuilder.CreateTable(
                name: "T_RecvSetting",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    IpAddr = table.Column<string>(type: "TEXT", nullable: true),
                    Password = table.Column<string>(type: "TEXT", nullable: true),
                    RecvModel = table.Column<string>(type: "TEXT", nullable: true),
                    RecvName = table.Column<string>(type: "TEXT", nullable: true),
                    RecvNo = table.Column<int>(type: "INTEGER", nullable: false),
                    RecvSerial = table.Column<string>(type: "TEXT", nullable: true),
                    UserId = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_T_RecvSetting", x => x.Id);
                });

            // Only Id, RecvNo, SeqNo and ToolNo are NOT NULL. Every measured value is nullable, so
            // a row can be saved with just those numbers, and readers must handle null for the
            // rest. The Lower and Upper columns, such as LowerTrq, ResultTrq and UpperTrq, are
            // independent with no check constraint, so the database accepts a lower bound above
            // its upper bound.
            migrationBuilder.CreateTable(
                name: "T_TighteningHistory",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    BatchCount = table.Column<int>(type: "INTEGER", nullable: true),
                    BatchNum = table.Column<int>(type: "INTEGER", nullable: true),
                    BatteryLevel = table.Column<int>(type: "INTEGER", nullable: true),
                    BatteryMfgDate = table.Column<string>(type: "TEXT", nullable: true),
                    CollectConvTrq = table.Column<double>(type: "REAL", nullable: true),
                    ComIdentifier = table.Column<string>(type: "TEXT", nullable: true),
                    ControlMode = table.Column<int>(type: "INTEGER", nullable: true),
                    ConvLowerTrq = table.Column<double>(type: "REAL", nullable: true),
                    ConvResultTrq = table.Column<double>(type: "REAL", nullable: true),
                    ConvUpperTrq = table.Column<double>(type: "REAL", nullable: true),
                    Count = table.Column<int>(type: "INTEGER", nullable: true),
                    DateTime = table.Column<DateTime>(type: "TEXT", nullable: true),
                    ErrMessage = table.Column<string>(type: "TEXT", nullable: true),
                    FwdRev = table.Column<int>(type: "INTEGER", nullable: true),
                    ImpactCount = table.Column<int>(type: "INTEGER", nullable: true),
                    LowerNoLoadAng = table.Column<double>(type: "REAL", nullable: true),
                    LowerRoundPulse = table.Column<double>(type: "REAL", nullable: true),
                    LowerSeatedAng = table.Column<double>(type: "REAL", nullable: true),
                    LowerTrq = table.Column<double>(type: "REAL", nullable: true),
                    LowerTtngTime = table.Column<double>(type: "REAL", nullable: true),
                    NoLoadAng = table.Column<double>(type: "REAL", nullable: true),
                    NokMessage = table.Column<string>(type: "TEXT", nullable: true),
                    OffsetCt = table.Column<double>(type: "REAL", nullable: true),
                    OffsetDt = table.Column<double>(type: "REAL", nullable: true),
                    OkNok = table.Column<int>(type: "INTEGER", nullable: true),
                    RecvModel = table.Column<string>(type: "TEXT", nullable: true),
                    RecvName = table.Column<string>(type: "TEXT", nullable: true),
                    RecvNo = table.Column<int>(type: "INTEGER", nullable: false),
                    RecvSerial = table.Column<string>(type: "TEXT", nullable: true),
                    ResultTrq = table.Column<double>(type: "REAL", nullable: true),
                    RoundPulse = table.Column<double>(type: "REAL", nullable: true),
                    SeatedAng = table.Column<double>(type: "REAL", nullable: true),
                    SeqNo = table.Column<int>(type: "INTEGER", nullable: false),
                    ShutoffTrq = table.Column<double>(type: "REAL", nullable: true),
                    TighteningPgNo = table.Column<int>(type: "INTEGER", nullable: true),
                    ToolIdentifier = table.Column<string>(type: "TEXT", nullable: true),
                    ToolModel = table.Column<string>(type: "TEXT", nullable: true),
                    ToolNo = table.Column<int>(type: "INTEGER", nullable: false),
                    TotalImpactScrewCount = table.Column<double>(type: "REAL", nullable: true),
                    TotalImpactTime = table.Column<double>(type: "REAL", nullable: true),
                    TotalScrewCount = table.Column<double>(type: "REAL", nullable: true),
                    TotalWorkTime = table.Column<double>(type: "REAL", nullable: true),
                    TtngTime = table.Column<double>(type: "REAL", nullable: true),
                    UpperNoLoadAng = table.Column<double>(type: "REAL", nullable: true),
                    UpperRoundPulse = table.Column<double>(type: "REAL", nullable: true),
                    UpperSeatedAng = table.Column<double>(type: "REAL", nullable: true),
                    UpperTrq = table.Column<double>(type: "REAL", nullable: true),
                    UpperTtngTime = table.Column<double>(type: "REAL", nullable: true),
                    WorkTime = table.Column<double>(type: "REAL", nullable: true)
                },
                constraints: table =>
                {
                    // This table is created before T_WaveData, so the referenced table already
                    // exists when that table declares its foreign key.
                    table.PrimaryKey("PK_T_TighteningHistory", x => x.Id);
                });

            // SetTorque, TorqueCheck1 and TorqueCheck2 are TEXT, so comparing them as numbers
            // needs parsing first. As text, "10.5" sorts before "9". Only RecvNo and ToolNo are
            // required, and no index is created for this table.
            migrationBuilder.CreateTable(
                name: "T_TorqueCheckHistory",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    DateTime = table.Column<DateTime>(type: "TEXT", nullable: true),
                    RecvNo = table.Column<int>(type: "INTEGER", nullable: false),
                    SetTorque = table.Column<string>(type: "TEXT", nullable: true),
                    ToolNo = table.Column<int>(type: "INTEGER", nullable: false),
                    TorqueCheck1 = table.Column<string>(type: "TEXT", nullable: true),
                    TorqueCheck2 = table.Column<string>(type: "TEXT", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_T_TorqueCheckHistory", x => x.Id);
                });

            // The four measured values are NOT NULL, but T_TighteningHistoryId is nullable, so a
            // wave row may exist with no history row. Many wave rows may point at the same history
            // row, giving a one-to-many link.
            migrationBuilder.CreateTable(
                name: "T_WaveData",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    T_TighteningHistoryId = table.Column<int>(type: "INTEGER", nullable: true),
                    TotalImpact = table.Column<int>(type: "INTEGER", nullable: false),
                    TtngAngle = table.Column<double>(type: "REAL", nullable: false),
                    TtngTrq = table.Column<double>(type: "REAL", nullable: false),
                    WorkTime = table.Column<double>(type: "REAL", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_T_WaveData", x => x.Id);
                    // ReferentialAction.Restrict means that, while SQLite enforces foreign keys, a
                    // T_TighteningHistory row still referenced by wave rows cannot be deleted.
                    // Those wave rows must be deleted, or their T_TighteningHistoryId set to null,
                    // first. Nothing cascades.
                    table.ForeignKey(
                        name: "FK_T_WaveData_T_TighteningHistory_T_TighteningHistoryId",
                        column: x => x.T_TighteningHistoryId,
                        principalTable: "T_TighteningHistory",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                });

            // SQLite can use a composite index only through its leading columns. A filter on a
            // DateTime range, or on DateTime plus RecvNo, can use this index. A filter on RecvNo
            // alone cannot, because entries are sorted by DateTime first.
            migrationBuilder.CreateIndex(
                name: "IX_T_LogRecv_DateTime_RecvNo",
                table: "T_LogRecv",
                columns: new[] { "DateTime", "RecvNo" });

            // Id is appended after DateTime and RecvNo. Rows with the same time and receiver
            // number therefore also sit in Id order within the index, so a query ordered by all
            // three columns can read that order from the index.
            migrationBuilder.CreateIndex(
                name: "IX_T_LogRecvErr_DateTime_RecvNo_Id",
                table: "T_LogRecvErr",
                columns: new[] { "DateTime", "RecvNo", "Id" });

            // The same DateTime-first layout as T_LogRecv applies here, so time-range queries over
            // receiver statistics use this index, but lookups by RecvNo alone do not.
            migrationBuilder.CreateIndex(
                name: "IX_T_LogStatsRecv_DateTime_RecvNo",
                table: "T_LogStatsRecv",
                columns: new[] { "DateTime", "RecvNo" });

            // ToolNo is the third key column, so it narrows a search only after DateTime and
            // RecvNo are matched. A query on ToolNo alone gets no help from this index.
            migrationBuilder.CreateIndex(
                name: "IX_T_LogStatsTool_DateTime_RecvNo_ToolNo",
                table: "T_LogStatsTool",
                columns: new[] { "DateTime", "RecvNo", "ToolNo" });

            // This index follows the same column order as the T_LogStatsTool index, suited to
            // time-range queries that then narrow by receiver and tool.
            migrationBuilder.CreateIndex(
                name: "IX_T_LogTool_DateTime_RecvNo_ToolNo",
                table: "T_LogTool",
                columns: new[] { "DateTime", "RecvNo", "ToolNo" });

            // As with T_LogRecvErr, Id trails the other columns, so rows sharing DateTime, RecvNo
            // and ToolNo are kept in Id order within the index.
            migrationBuilder.CreateIndex(
                name: "IX_T_LogToolErr_DateTime_RecvNo_ToolNo_Id",
                table: "T_LogToolErr",
                columns: new[] { "DateTime", "RecvNo", "ToolNo", "Id" });

            // This index is the only one on tightening history. Queries led by a time range use
            // it, while queries on SeqNo or on ToolNo alone scan the table.
            migrationBuilder.CreateIndex(
                name: "IX_T_TighteningHistory_DateTime_RecvNo_ToolNo",
                table: "T_TighteningHistory",
                columns: new[] { "DateTime", "RecvNo", "ToolNo" });

            // This index on the foreign key column lets wave rows for one history row be found
            // without a full scan. It also lets the Restrict check on a history delete find
            // referencing rows quickly.
            migrationBuilder.CreateIndex(
                name: "IX_T_WaveData_T_TighteningHistoryId",
                table: "T_WaveData",
                column: "T_TighteningHistoryId");
        }

        /// <summary>
        /// Reverses Up by dropping every table it created, which removes all stored rows along with
        /// the schema.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // These tables have no references between them, so they can be dropped in any order.
            // Only the pair at the end depends on order.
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
            // T_WaveData is dropped before T_TighteningHistory. With foreign keys enforced, SQLite
            // deletes a parent table's rows as part of dropping it, and the Restrict reference
            // would block that while wave rows still point at them.
            migrationBuilder.DropTable(name: "T_WaveData");
            // This table goes last, after its only dependent table is gone. Dropping a table in
            // SQLite also removes its indexes, so Down needs no DropIndex calls.
            migrationBuilder.DropTable(name: "T_TighteningHistory");

        }
    }
}
