/*
 * Adds two SQLite tables through Entity Framework Core migrations and records the full model that
 * results. Up creates T_PagingErrorHistory and T_PagingTtngHistory, each with an auto-incrementing
 * integer key and an integer DataId; the first table also has a boolean IsTool flag. Down drops
 * both tables, so the schema goes back to its prior state. BuildTargetModel only fills in a model
 * object and issues no SQL: it describes every entity type, column type, key, index and
 * relationship as they stand once Up has run. The two new tables declare no foreign keys, so
 * neither Up nor Down depends on other tables or on the order of its two steps.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using FasteningManager.Impl.Db;

#nullable disable

namespace FasteningManager.Impl.Db.Migrations
{
/// <summary>
/// The DbContext attribute ties this migration to DataBaseContext, and the Migration attribute
/// gives its identifier. The framework orders migrations by that identifier and records it in its
/// history table once the migration is applied. Changing the identifier would therefore make an
/// already migrated database look as if this step had never run.
/// </summary>
[DbContext(typeof(DataBaseContext))]
[Migration("20220418060944_PagingTableAdd")]
public class PagingTableAdd : Migration
{
    /// <inheritdoc />
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Id becomes the primary key, and the Autoincrement annotation gives it SQLite's
        // AUTOINCREMENT, so ids keep increasing and are not reused after rows are deleted. DataId
        // and IsTool are NOT NULL. SQLite has no boolean type, so IsTool is stored as INTEGER,
        // with false written as 0 and true as 1.
        migrationBuilder.CreateTable(
            name: "T_PagingErrorHistory",
            columns: table => new
            {
                Id = table.Column<int>(type: "INTEGER", nullable: false)
                    .Annotation("Sqlite:Autoincrement", true),
                DataId = table.Column<int>(type: "INTEGER", nullable: false),
                IsTool = table.Column<bool>(type: "INTEGER", nullable: false)
            },
            constraints: table =>
            {
                // A later migration has to use this constraint name to alter or drop the key.
                table.PrimaryKey("PK_T_PagingErrorHistory", x => x.Id);
            });

        // Has the same shape as the error table but without IsTool. Nothing here makes DataId
        // unique, so the same DataId may appear in many rows of either table, for example two rows
        // whose DataId is both 42.
        migrationBuilder.CreateTable(
            name: "T_PagingTtngHistory",
            columns: table => new
            {
                Id = table.Column<int>(type: "INTEGER", nullable: false)
                    .Annotation("Sqlite:Autoincrement", true),
                DataId = table.Column<int>(type: "INTEGER", nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_T_PagingTtngHistory", x => x.Id);
            });
    }

    /// <inheritdoc />
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Undoes Up by dropping both tables along with every row they hold. No foreign key in the
        // model below points at either table, so neither drop is blocked by a constraint.
        migrationBuilder.DropTable(
            name: "T_PagingErrorHistory");

        migrationBuilder.DropTable(
            name: "T_PagingTtngHistory");
    }

    /// <inheritdoc />
    protected override void BuildTargetModel(ModelBuilder modelBuilder)
    {
        // The annotation records the tooling that produced this model. It is metadata only and
        // does not change any column.
        modelBuilder
            .HasAnnotation("ProductVersion", "5.0.9");

        // Each string property here has no IsRequired, so it maps to a nullable TEXT column, while
        // each non-nullable int maps to a NOT NULL INTEGER. The same mapping holds for every
        // entity below.
        modelBuilder.Entity("FasteningManager.DataContract.Entities.T_AppSetting", b =>
            {
                // ValueGeneratedOnAdd on an int key tells EF Core that the database assigns Id on
                // insert. A new entity is saved with Id 0, and the generated value, such as 1 for
                // the first row, is read back into the entity.
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                // ColA to ColD and Identifier are all nullable TEXT, so a settings row can be
                // saved with any of them left NULL.
                b.Property<string>("ColA")
                    .HasColumnType("TEXT");

                b.Property<string>("ColB")
                    .HasColumnType("TEXT");

                b.Property<string>("ColC")
                    .HasColumnType("TEXT");

                b.Property<string>("ColD")
                    .HasColumnType("TEXT");

                b.Property<string>("Identifier")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.ToTable("T_AppSetting");
            });

        // Every date-named column in this entity is a plain string, not a DateTime. Sorting or
        // comparing them in SQL therefore follows text order, not time order: "10/1" sorts before
        // "9/1" because the character 1 precedes 9.
        modelBuilder.Entity("FasteningManager.DataContract.Entities.T_CalibrationHistory", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("BatteryMfgDate")
                    .HasColumnType("TEXT");

                b.Property<string>("CalibListColUseStartDate")
                    .HasColumnType("TEXT");

                b.Property<string>("CalibrationDate")
                    .HasColumnType("TEXT");

                b.Property<string>("ComIdentifier")
                    .HasColumnType("TEXT");

                b.Property<string>("LastUsedDate")
                    .HasColumnType("TEXT");

                b.Property<string>("MemoList")
                    .HasColumnType("TEXT");

                b.Property<string>("NextCalibration")
                    .HasColumnType("TEXT");

                b.Property<string>("RecvModel")
                    .HasColumnType("TEXT");

                b.Property<string>("RecvName")
                    .HasColumnType("TEXT");

                // RecvNo, TighteningToolNo and ToolNo are non-nullable ints and so NOT NULL. A row
                // saved without setting them stores 0.
                b.Property<int>("RecvNo")
                    .HasColumnType("INTEGER");

                b.Property<string>("RecvSerial")
                    .HasColumnType("TEXT");

                b.Property<int>("TighteningToolNo")
                    .HasColumnType("INTEGER");

                b.Property<string>("ToolIdentifier")
                    .HasColumnType("TEXT");

                b.Property<string>("ToolModel")
                    .HasColumnType("TEXT");

                b.Property<int>("ToolNo")
                    .HasColumnType("INTEGER");

                // Nullable doubles map to REAL columns that accept NULL, so an unset total is
                // stored as NULL rather than 0.
                b.Property<double?>("TotalImpactScrewCount")
                    .HasColumnType("REAL");

                b.Property<double?>("TotalImpactTime")
                    .HasColumnType("REAL");

                b.Property<double?>("TotalScrewCount")
                    .HasColumnType("REAL");

                b.Property<double?>("TotalWorkTime")
                    .HasColumnType("REAL");

                b.HasKey("Id");

                b.ToTable("T_CalibrationHistory");
            });

        // Holds only NOT NULL integers besides Id. No index or unique key covers RecvNo or ToolNo,
        // so the schema allows several rows with the same pair, and lookups by them scan the
        // table.
        modelBuilder.Entity("FasteningManager.DataContract.Entities.T_CollectSequence", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<int>("LogSeqNo")
                    .HasColumnType("INTEGER");

                b.Property<int>("LogStatsSeqNo")
                    .HasColumnType("INTEGER");

                b.Property<int>("RecvNo")
                    .HasColumnType("INTEGER");

                b.Property<int>("ToolNo")
                    .HasColumnType("INTEGER");

                b.Property<int>("TtngSeqNo")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.ToTable("T_CollectSequence");
            });

        // Each log entity keys on its own Id. It carries receiver details such as RecvModel,
        // RecvName and RecvSerial as nullable text copied into every row, not as a foreign key to
        // T_RecvSetting.
        modelBuilder.Entity("FasteningManager.DataContract.Entities.T_LogRecv", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                // The SQLite provider stores DateTime as TEXT in a fixed-width, year-first form,
                // so text comparison on this column matches time order. A NULL DateTime is allowed
                // because the property is DateTime?.
                b.Property<DateTime?>("DateTime")
                    .HasColumnType("TEXT");

                b.Property<string>("EventCode")
                    .HasColumnType("TEXT");

                b.Property<string>("LogLevel")
                    .HasColumnType("TEXT");

                b.Property<int>("LogNo")
                    .HasColumnType("INTEGER");

                b.Property<string>("LogText")
                    .HasColumnType("TEXT");

                b.Property<string>("RecvModel")
                    .HasColumnType("TEXT");

                b.Property<string>("RecvName")
                    .HasColumnType("TEXT");

                b.Property<int>("RecvNo")
                    .HasColumnType("INTEGER");

                b.Property<string>("RecvSerial")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                // The index leads with DateTime, so it serves queries that filter or sort on a
                // DateTime range, optionally narrowed by RecvNo. A query on RecvNo alone cannot
                // seek into it. Rows whose DateTime is NULL are still indexed.
                b.HasIndex("DateTime", "RecvNo");

                b.ToTable("T_LogRecv");
            });

        // Has the same columns as T_LogRecv. The only difference is the index below, which adds Id
        // as a trailing key column.
        modelBuilder.Entity("FasteningManager.DataContract.Entities.T_LogRecvErr", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<DateTime?>("DateTime")
                    .HasColumnType("TEXT");

                b.Property<string>("EventCode")
                    .HasColumnType("TEXT");

                b.Property<string>("LogLevel")
                    .HasColumnType("TEXT");

                b.Property<int>("LogNo")
                    .HasColumnType("INTEGER");

                b.Property<string>("LogText")
                    .HasColumnType("TEXT");

                b.Property<string>("RecvModel")
                    .HasColumnType("TEXT");

                b.Property<string>("RecvName")
                    .HasColumnType("TEXT");

                b.Property<int>("RecvNo")
                    .HasColumnType("INTEGER");

                b.Property<string>("RecvSerial")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                // Adding Id as the last key column gives every index entry a distinct position. A
                // query ordered by DateTime, RecvNo and then Id can read rows straight from the
                // index. For example, two rows that share DateTime 10:00 and RecvNo 3 come out as
                // Id 7 before Id 9.
                b.HasIndex("DateTime", "RecvNo", "Id");

                b.ToTable("T_LogRecvErr");
            });

        // Every counter here is a non-nullable int or double, so each maps to a NOT NULL column.
        // An entity saved without a counter set writes 0 for it, never NULL.
        modelBuilder.Entity("FasteningManager.DataContract.Entities.T_LogStatsRecv", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<DateTime?>("DateTime")
                    .HasColumnType("TEXT");

                b.Property<int>("EtherAtlasDisconnect")
                    .HasColumnType("INTEGER");

                b.Property<int>("EtherAtlasRecvPacketE")
                    .HasColumnType("INTEGER");

                b.Property<int>("EtherAtlasRecvPacketS")
                    .HasColumnType("INTEGER");

                b.Property<int>("EtherAtlasSendPacketE")
                    .HasColumnType("INTEGER");

                b.Property<int>("EtherAtlasSendPacketS")
                    .HasColumnType("INTEGER");

                b.Property<int>("EtherHttpRecvPacketE")
                    .HasColumnType("INTEGER");

                b.Property<int>("EtherHttpRecvPacketS")
                    .HasColumnType("INTEGER");

                b.Property<int>("EtherHttpSendPacketE")
                    .HasColumnType("INTEGER");

                b.Property<int>("EtherHttpSendPacketS")
                    .HasColumnType("INTEGER");

                b.Property<int>("EtherTlsDiscnnect")
                    .HasColumnType("INTEGER");

                b.Property<int>("EtherTlsEstablish")
                    .HasColumnType("INTEGER");

                b.Property<int>("LogNo")
                    .HasColumnType("INTEGER");

                b.Property<int>("RS232AckRecv")
                    .HasColumnType("INTEGER");

                b.Property<int>("RS232AckSned")
                    .HasColumnType("INTEGER");

                b.Property<int>("RS232CommnadRecv")
                    .HasColumnType("INTEGER");

                b.Property<int>("RS232CommnadSendE")
                    .HasColumnType("INTEGER");

                b.Property<int>("RS232CommnadSendS")
                    .HasColumnType("INTEGER");

                b.Property<int>("RS232Discnnect")
                    .HasColumnType("INTEGER");

                b.Property<int>("RS232NakRecv")
                    .HasColumnType("INTEGER");

                b.Property<int>("RS232NakSend")
                    .HasColumnType("INTEGER");

                b.Property<string>("RecvModel")
                    .HasColumnType("TEXT");

                b.Property<string>("RecvName")
                    .HasColumnType("TEXT");

                b.Property<int>("RecvNo")
                    .HasColumnType("INTEGER");

                b.Property<string>("RecvSerial")
                    .HasColumnType("TEXT");

                // TlsComErr, WifiDataPacket and WifiMnmtPacket are non-nullable doubles stored as
                // REAL. The remaining counters are integers.
                b.Property<double>("TlsComErr")
                    .HasColumnType("REAL");

                b.Property<int>("TlsDisconnect")
                    .HasColumnType("INTEGER");

                b.Property<int>("TlsRecvPacket")
                    .HasColumnType("INTEGER");

                b.Property<int>("TlsSendPacket")
                    .HasColumnType("INTEGER");

                b.Property<double>("WifiDataPacket")
                    .HasColumnType("REAL");

                b.Property<int>("WifiDiscnnect")
                    .HasColumnType("INTEGER");

                b.Property<double>("WifiMnmtPacket")
                    .HasColumnType("REAL");

                b.Property<int>("WifiRecvPacket")
                    .HasColumnType("INTEGER");

                b.Property<int>("WifiSnedPacket")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.HasIndex("DateTime", "RecvNo");

                b.ToTable("T_LogStatsRecv");
            });

        // Adds ToolNo to the receiver columns, so the statistics rows in this table are identified
        // per tool as well as per receiver.
        modelBuilder.Entity("FasteningManager.DataContract.Entities.T_LogStatsTool", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<DateTime?>("DateTime")
                    .HasColumnType("TEXT");

                b.Property<int>("LogNo")
                    .HasColumnType("INTEGER");

                b.Property<double>("MacDataPacket")
                    .HasColumnType("REAL");

                b.Property<int>("MacDiscnnect")
                    .HasColumnType("INTEGER");

                b.Property<double>("MacMnmtPacket")
                    .HasColumnType("REAL");

                // The three Mac values typed double are REAL columns. The packet and disconnect
                // counts are INTEGER, so any fractional part assigned to them is not stored.
                b.Property<double>("MacPhySpeed")
                    .HasColumnType("REAL");

                b.Property<int>("MacRecvPacket")
                    .HasColumnType("INTEGER");

                b.Property<int>("MacSendPacket")
                    .HasColumnType("INTEGER");

                b.Property<string>("RecvModel")
                    .HasColumnType("TEXT");

                b.Property<string>("RecvName")
                    .HasColumnType("TEXT");

                b.Property<int>("RecvNo")
                    .HasColumnType("INTEGER");

                b.Property<string>("RecvSerial")
                    .HasColumnType("TEXT");

                b.Property<double>("TlsComErr")
                    .HasColumnType("REAL");

                b.Property<int>("TlsDiscnnect")
                    .HasColumnType("INTEGER");

                b.Property<int>("TlsRecvPacket")
                    .HasColumnType("INTEGER");

                b.Property<int>("TlsSendPacket")
                    .HasColumnType("INTEGER");

                b.Property<int>("ToolNo")
                    .HasColumnType("INTEGER");

                b.Property<string>("WifiChannel")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                // A three-column index. A query with equality on DateTime and RecvNo can seek
                // through to ToolNo, while a query on ToolNo alone cannot use it.
                b.HasIndex("DateTime", "RecvNo", "ToolNo");

                b.ToTable("T_LogStatsTool");
            });

        // Has the same layout as T_LogRecv, but adds a NOT NULL ToolNo and has no LogLevel column.
        modelBuilder.Entity("FasteningManager.DataContract.Entities.T_LogTool", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<DateTime?>("DateTime")
                    .HasColumnType("TEXT");

                b.Property<string>("EventCode")
                    .HasColumnType("TEXT");

                b.Property<int>("LogNo")
                    .HasColumnType("INTEGER");

                b.Property<string>("LogText")
                    .HasColumnType("TEXT");

                b.Property<string>("RecvModel")
                    .HasColumnType("TEXT");

                b.Property<string>("RecvName")
                    .HasColumnType("TEXT");

                b.Property<int>("RecvNo")
                    .HasColumnType("INTEGER");

                b.Property<string>("RecvSerial")
                    .HasColumnType("TEXT");

                b.Property<int>("ToolNo")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                // Matches the index on T_LogStatsTool, so both tool tables support the same
                // DateTime, RecvNo and ToolNo lookups.
                b.HasIndex("DateTime", "RecvNo", "ToolNo");

                b.ToTable("T_LogTool");
            });

        // Has the same columns as T_LogTool. Only its index differs, with Id appended as the final
        // key column.
        modelBuilder.Entity("FasteningManager.DataContract.Entities.T_LogToolErr", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<DateTime?>("DateTime")
                    .HasColumnType("TEXT");

                b.Property<string>("EventCode")
                    .HasColumnType("TEXT");

                b.Property<int>("LogNo")
                    .HasColumnType("INTEGER");

                b.Property<string>("LogText")
                    .HasColumnType("TEXT");

                b.Property<string>("RecvModel")
                    .HasColumnType("TEXT");

                b.Property<string>("RecvName")
                    .HasColumnType("TEXT");

                b.Property<int>("RecvNo")
                    .HasColumnType("INTEGER");

                b.Property<string>("RecvSerial")
                    .HasColumnType("TEXT");

                b.Property<int>("ToolNo")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                // The trailing Id breaks ties among rows that share DateTime, RecvNo and ToolNo,
                // which gives a fixed order when those three columns are equal.
                b.HasIndex("DateTime", "RecvNo", "ToolNo", "Id");

                b.ToTable("T_LogToolErr");
            });

        modelBuilder.Entity("FasteningManager.DataContract.Entities.T_PagingErrorHistory", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<int>("DataId")
                    .HasColumnType("INTEGER");

                // A bool property mapped to INTEGER round-trips through SQLite as 0 or 1.
                b.Property<bool>("IsTool")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.ToTable("T_PagingErrorHistory");
            });

        // Mirrors the second table from Up, which has only Id and DataId and no index.
        modelBuilder.Entity("FasteningManager.DataContract.Entities.T_PagingTtngHistory", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<int>("DataId")
                    .HasColumnType("INTEGER");

                b.HasKey("Id");

                b.ToTable("T_PagingTtngHistory");
            });

        // RecvNo is the only NOT NULL column apart from Id, and nothing here makes it unique, so
        // two settings rows may share a RecvNo. The remaining columns are nullable TEXT.
        modelBuilder.Entity("FasteningManager.DataContract.Entities.T_RecvSetting", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<string>("IpAddr")
                    .HasColumnType("TEXT");

                b.Property<string>("Password")
                    .HasColumnType("TEXT");

                b.Property<string>("RecvModel")
                    .HasColumnType("TEXT");

                b.Property<string>("RecvName")
                    .HasColumnType("TEXT");

                b.Property<int>("RecvNo")
                    .HasColumnType("INTEGER");

                b.Property<string>("RecvSerial")
                    .HasColumnType("TEXT");

                b.Property<string>("UserId")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.ToTable("T_RecvSetting");
            });

        // RecvNo, SeqNo and ToolNo are the only non-nullable value columns. Every measurement and
        // limit is nullable, so a row can be saved holding just those three fields and its key.
        modelBuilder.Entity("FasteningManager.DataContract.Entities.T_TighteningHistory", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                // Nullable ints such as BatchCount map to INTEGER columns that accept NULL, which
                // keeps an unset value distinct from 0.
                b.Property<int?>("BatchCount")
                    .HasColumnType("INTEGER");

                b.Property<int?>("BatchNum")
                    .HasColumnType("INTEGER");

                b.Property<int?>("BatteryLevel")
                    .HasColumnType("INTEGER");

                b.Property<string>("BatteryMfgDate")
                    .HasColumnType("TEXT");

                b.Property<double?>("CollectConvTrq")
                    .HasColumnType("REAL");

                b.Property<string>("ComIdentifier")
                    .HasColumnType("TEXT");

                b.Property<int?>("ControlMode")
                    .HasColumnType("INTEGER");

                b.Property<double?>("ConvLowerTrq")
                    .HasColumnType("REAL");

                b.Property<double?>("ConvResultTrq")
                    .HasColumnType("REAL");

                b.Property<double?>("ConvUpperTrq")
                    .HasColumnType("REAL");

                b.Property<int?>("Count")
                    .HasColumnType("INTEGER");

                // DateTime is nullable TEXT, as in the log tables, and leads the composite index
                // declared below.
                b.Property<DateTime?>("DateTime")
                    .HasColumnType("TEXT");

                b.Property<string>("ErrMessage")
                    .HasColumnType("TEXT");

                b.Property<int?>("FwdRev")
                    .HasColumnType("INTEGER");

                b.Property<int?>("ImpactCount")
                    .HasColumnType("INTEGER");

                b.Property<double?>("LowerNoLoadAng")
                    .HasColumnType("REAL");

                b.Property<double?>("LowerRoundPulse")
                    .HasColumnType("REAL");

                b.Property<double?>("LowerSeatedAng")
                    .HasColumnType("REAL");

                b.Property<double?>("LowerTrq")
                    .HasColumnType("REAL");

                b.Property<double?>("LowerTtngTime")
                    .HasColumnType("REAL");

                b.Property<double?>("NoLoadAng")
                    .HasColumnType("REAL");

                b.Property<string>("NokMessage")
                    .HasColumnType("TEXT");

                b.Property<double?>("OffsetCt")
                    .HasColumnType("REAL");

                b.Property<double?>("OffsetDt")
                    .HasColumnType("REAL");

                b.Property<int?>("OkNok")
                    .HasColumnType("INTEGER");

                b.Property<string>("RecvModel")
                    .HasColumnType("TEXT");

                b.Property<string>("RecvName")
                    .HasColumnType("TEXT");

                b.Property<int>("RecvNo")
                    .HasColumnType("INTEGER");

                b.Property<string>("RecvSerial")
                    .HasColumnType("TEXT");

                b.Property<double?>("ResultTrq")
                    .HasColumnType("REAL");

                b.Property<double?>("RoundPulse")
                    .HasColumnType("REAL");

                b.Property<double?>("SeatedAng")
                    .HasColumnType("REAL");

                // SeqNo is one of the few NOT NULL fields. A row saved without it set stores 0.
                b.Property<int>("SeqNo")
                    .HasColumnType("INTEGER");

                b.Property<double?>("ShutoffTrq")
                    .HasColumnType("REAL");

                b.Property<int?>("TighteningPgNo")
                    .HasColumnType("INTEGER");

                b.Property<string>("ToolIdentifier")
                    .HasColumnType("TEXT");

                b.Property<string>("ToolModel")
                    .HasColumnType("TEXT");

                b.Property<int>("ToolNo")
                    .HasColumnType("INTEGER");

                b.Property<double?>("TotalImpactScrewCount")
                    .HasColumnType("REAL");

                b.Property<double?>("TotalImpactTime")
                    .HasColumnType("REAL");

                b.Property<double?>("TotalScrewCount")
                    .HasColumnType("REAL");

                b.Property<double?>("TotalWorkTime")
                    .HasColumnType("REAL");

                b.Property<double?>("TtngTime")
                    .HasColumnType("REAL");

                b.Property<double?>("UpperNoLoadAng")
                    .HasColumnType("REAL");

                b.Property<double?>("UpperRoundPulse")
                    .HasColumnType("REAL");

                b.Property<double?>("UpperSeatedAng")
                    .HasColumnType("REAL");

                b.Property<double?>("UpperTrq")
                    .HasColumnType("REAL");

                b.Property<double?>("UpperTtngTime")
                    .HasColumnType("REAL");

                b.Property<double?>("WorkTime")
                    .HasColumnType("REAL");

                b.HasKey("Id");

                // Lets queries over a time range for a given receiver and tool seek through the
                // index rather than scan the largest table in the model.
                b.HasIndex("DateTime", "RecvNo", "ToolNo");

                b.ToTable("T_TighteningHistory");
            });

        // SetTorque and the two check values are TEXT, so comparing them in SQL compares strings:
        // "10.5" sorts before "9.8". No index is declared, so filtering by DateTime or ToolNo
        // scans the table.
        modelBuilder.Entity("FasteningManager.DataContract.Entities.T_TorqueCheckHistory", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                b.Property<DateTime?>("DateTime")
                    .HasColumnType("TEXT");

                b.Property<int>("RecvNo")
                    .HasColumnType("INTEGER");

                b.Property<string>("SetTorque")
                    .HasColumnType("TEXT");

                b.Property<int>("ToolNo")
                    .HasColumnType("INTEGER");

                b.Property<string>("TorqueCheck1")
                    .HasColumnType("TEXT");

                b.Property<string>("TorqueCheck2")
                    .HasColumnType("TEXT");

                b.HasKey("Id");

                b.ToTable("T_TorqueCheckHistory");
            });

        // Each row is one sample of TtngAngle, TtngTrq, WorkTime and TotalImpact. All of these are
        // NOT NULL, while the link to its history row can be NULL.
        modelBuilder.Entity("FasteningManager.DataContract.Entities.T_WaveData", b =>
            {
                b.Property<int>("Id")
                    .ValueGeneratedOnAdd()
                    .HasColumnType("INTEGER");

                // Because this is int?, the foreign key is optional, and a wave row may have no
                // parent history.
                b.Property<int?>("T_TighteningHistoryId")
                    .HasColumnType("INTEGER");

                b.Property<int>("TotalImpact")
                    .HasColumnType("INTEGER");

                b.Property<double>("TtngAngle")
                    .HasColumnType("REAL");

                b.Property<double>("TtngTrq")
                    .HasColumnType("REAL");

                b.Property<double>("WorkTime")
                    .HasColumnType("REAL");

                b.HasKey("Id");

                // Indexes the foreign key so that loading every sample of one history row can seek
                // instead of scanning T_WaveData.
                b.HasIndex("T_TighteningHistoryId");

                b.ToTable("T_WaveData");
            });

        // The relationship is declared in its own block after all entity types, so both ends exist
        // when it is built. HasOne with a null navigation means T_WaveData has no reference back
        // to its parent. WithMany names the WaveDatas collection on T_TighteningHistory, and
        // HasForeignKey binds it to the nullable column above.
        modelBuilder.Entity("FasteningManager.DataContract.Entities.T_WaveData", b =>
            {
                b.HasOne("FasteningManager.DataContract.Entities.T_TighteningHistory", null)
                    .WithMany("WaveDatas")
                    .HasForeignKey("T_TighteningHistoryId");
            });

        // Registers WaveDatas as the collection side of that relationship. Loading it for a
        // history row with Id 5 yields every T_WaveData whose T_TighteningHistoryId is 5.
        modelBuilder.Entity("FasteningManager.DataContract.Entities.T_TighteningHistory", b =>
            {
                b.Navigation("WaveDatas");
            });
#pragma warning restore 612, 618
        }
    }
}
