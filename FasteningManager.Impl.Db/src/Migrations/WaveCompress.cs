/*
 * Applies one EF Core schema step to the SQLite database behind DataBaseContext. T_WaveData drops
 * its three REAL value columns, gains a nullable BLOB column Data, renames TotalImpact to DataNum,
 * and gets a required, cascading link to T_TighteningHistory. The DateTime column of seven log and
 * history tables becomes NOT NULL, and a new table T_WaveDataCount is created. Up performs these
 * changes, Down reverses their shape, and BuildTargetModel describes the complete model as it
 * stands after Up. In both directions the wave-data foreign key is dropped first and added back
 * last, because the column it covers is altered in between, and Down restores column shapes but
 * not dropped contents.
 */
namespace FasteningManager.Impl.Db.Migrations {
    using Microsoft.EntityFrameworkCore;
    using Microsoft.EntityFrameworkCore.Infrastructure;
    using Microsoft.EntityFrameworkCore.Migrations;
    
    
    /// <summary>
    /// DbContext binds this migration to DataBaseContext, so the migrator only applies it for that
    /// context. The Migration attribute gives the id EF Core sorts migrations by and writes into
    /// its history table once Up succeeds. Changing that id would make a database that already ran
    /// this step treat it as pending again.
    /// </summary>
    [DbContext(typeof(DataBaseContext))]
    [Migration("20220706095227_WaveCompress")]
    public class WaveCompress : Migration {
        /// <summary>
        /// Runs the steps in the order written. The constraint removal at the top and its
        /// re-creation at the bottom bracket every change to T_WaveData, so the column alteration
        /// never happens while the old constraint still covers it.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder) {
            // Must run before T_TighteningHistoryId changes nullability below. The same constraint
            // name is recreated at the end of Up with Cascade, replacing the Restrict rule that
            // Down puts back.
            migrationBuilder.DropForeignKey(
                name: "FK_T_WaveData_T_TighteningHistory_T_TighteningHistoryId", 
                table: "T_WaveData");

            // Dropping TtngAngle, TtngTrq and WorkTime discards their stored values for every row.
            // Down recreates these columns filled with 0.0, so an Up followed by a Down does not
            // bring the old numbers back.
            migrationBuilder.DropColumn(
                        name: "TtngAngle", 
                        table: "T_WaveData");

            migrationBuilder.DropColumn(
                        name: "TtngTrq", 
                        table: "T_WaveData");

            migrationBuilder.DropColumn(
                        name: "WorkTime", 
                        table: "T_WaveData");

            // A rename keeps each row's integer value untouched, so after Up, DataNum holds
            // exactly what TotalImpact held; no conversion or recount is applied.
            migrationBuilder.RenameColumn(
                        name: "TotalImpact", 
                        table: "T_WaveData", 
                        newName: "DataNum");

            // Makes the history link mandatory. The default of 0 is what the column takes when no
            // value is given. Because SQLite AUTOINCREMENT ids start at 1, a 0 never matches a
            // T_TighteningHistory row, so every wave row is expected to carry a real history Id
            // for the cascading constraint added at the end of Up.
            migrationBuilder.AlterColumn<int>(
                        name: "T_TighteningHistoryId", 
                        table: "T_WaveData", 
                        type: "INTEGER", 
                        nullable: false, 
                        defaultValue: 0, 
                        oldClrType: typeof(int), 
                        oldType: "INTEGER", 
                        oldNullable: true);

            // New nullable BLOB column; rows that existed before this step receive null, so code
            // reading Data has to handle null for older rows.
            migrationBuilder.AddColumn<byte[]>(
                        name: "Data", 
                        table: "T_WaveData", 
                        type: "BLOB", 
                        nullable: true);

            // The first of seven identical changes, covering T_TighteningHistory, T_LogToolErr,
            // T_LogTool, T_LogStatsTool, T_LogStatsRecv, T_LogRecvErr and T_LogRecv. Each DateTime
            // column becomes NOT NULL with a default of new DateTime(1,1,1,0,0,0,0, Unspecified),
            // which equals DateTime.MinValue. A stored value equal to DateTime.MinValue may
            // therefore come from this default rather than from a recorded time.
            // T_TorqueCheckHistory is left out and keeps a nullable DateTime.
            migrationBuilder.AlterColumn<System.DateTime>(
                        name: "DateTime", 
                        table: "T_TighteningHistory", 
                        type: "TEXT", 
                        nullable: false, 
                        defaultValue: new System.DateTime(1, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Unspecified), 
                        oldClrType: typeof(System.DateTime), 
                        oldType: "TEXT", 
                        oldNullable: true);

            migrationBuilder.AlterColumn<System.DateTime>(
                        name: "DateTime", 
                        table: "T_LogToolErr", 
                        type: "TEXT", 
                        nullable: false, 
                        defaultValue: new System.DateTime(1, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Unspecified), 
                        oldClrType: typeof(System.DateTime), 
                        oldType: "TEXT", 
                        oldNullable: true);

            migrationBuilder.AlterColumn<System.DateTime>(
                        name: "DateTime", 
                        table: "T_LogTool", 
                        type: "TEXT", 
                        nullable: false, 
                        defaultValue: new System.DateTime(1, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Unspecified), 
                        oldClrType: typeof(System.DateTime), 
                        oldType: "TEXT", 
                        oldNullable: true);

            migrationBuilder.AlterColumn<System.DateTime>(
                        name: "DateTime", 
                        table: "T_LogStatsTool", 
                        type: "TEXT", 
                        nullable: false, 
                        defaultValue: new System.DateTime(1, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Unspecified), 
                        oldClrType: typeof(System.DateTime), 
                        oldType: "TEXT", 
                        oldNullable: true);

            migrationBuilder.AlterColumn<System.DateTime>(
                        name: "DateTime", 
                        table: "T_LogStatsRecv", 
                        type: "TEXT", 
                        nullable: false, 
                        defaultValue: new System.DateTime(1, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Unspecified), 
                        oldClrType: typeof(System.DateTime), 
                        oldType: "TEXT", 
                        oldNullable: true);

            migrationBuilder.AlterColumn<System.DateTime>(
                        name: "DateTime", 
                        table: "T_LogRecvErr", 
                        type: "TEXT", 
                        nullable: false, 
                        defaultValue: new System.DateTime(1, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Unspecified), 
                        oldClrType: typeof(System.DateTime), 
                        oldType: "TEXT", 
                        oldNullable: true);

            migrationBuilder.AlterColumn<System.DateTime>(
                        name: "DateTime", 
                        table: "T_LogRecv", 
                        type: "TEXT", 
                        nullable: false, 
                        defaultValue: new System.DateTime(1, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Unspecified), 
                        oldClrType: typeof(System.DateTime), 
                        oldType: "TEXT", 
                        oldNullable: true);

            // Creates T_WaveDataCount with an id and a required integer Count; it has no foreign
            // keys, and no other step in this migration refers to it. The Sqlite:Autoincrement
            // annotation makes Id an INTEGER PRIMARY KEY AUTOINCREMENT column, so SQLite never
            // reuses the id of a deleted row.
            migrationBuilder.CreateTable(
                        name: "T_WaveDataCount", 
                        columns: table => new {
                            Id = table.Column<int>(type: "INTEGER", nullable: false)
                                .Annotation("Sqlite:Autoincrement", true), 
                            Count = table.Column<int>(type: "INTEGER", nullable: false)
                        }, 
                        constraints: table => {
                            table.PrimaryKey("PK_T_WaveDataCount", x => x.Id);
                        });

            // Re-added only after T_TighteningHistoryId is NOT NULL. With Cascade, deleting a
            // T_TighteningHistory row also deletes every T_WaveData row whose
            // T_TighteningHistoryId holds that row's Id. This matches the
            // OnDelete(DeleteBehavior.Cascade) and IsRequired in BuildTargetModel.
            migrationBuilder.AddForeignKey(
                name: "FK_T_WaveData_T_TighteningHistory_T_TighteningHistoryId", 
                table: "T_WaveData", 
                column: "T_TighteningHistoryId", 
                principalTable: "T_TighteningHistory", 
                principalColumn: "Id", 
                onDelete: ReferentialAction.Cascade);
        }
        
        /// <summary>
        /// Runs when the database is migrated back past this id. It mirrors Up roughly in reverse:
        /// it removes the constraint, drops the new table and column, restores the old names and
        /// nullability, and finally re-adds the constraint with its earlier delete rule.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder) {
            // Same constraint name that Up created. It is removed before T_TighteningHistoryId
            // becomes nullable again and re-added as the last step.
            migrationBuilder.DropForeignKey(
                name: "FK_T_WaveData_T_TighteningHistory_T_TighteningHistoryId", 
                table: "T_WaveData");

            // Dropping the table deletes all of its rows; running Up again recreates it empty.
            migrationBuilder.DropTable(
                        name: "T_WaveDataCount");

            // Any bytes stored in Data are lost here, and nothing converts them back into the REAL
            // columns re-added below.
            migrationBuilder.DropColumn(
                        name: "Data", 
                        table: "T_WaveData");

            // Renaming back keeps the values, so whatever DataNum held, including values written
            // after Up, returns under the name TotalImpact.
            migrationBuilder.RenameColumn(
                        name: "DataNum", 
                        table: "T_WaveData", 
                        newName: "TotalImpact");

            // Nullable again, so no default is needed; existing history ids are kept as they are.
            migrationBuilder.AlterColumn<int>(
                        name: "T_TighteningHistoryId", 
                        table: "T_WaveData", 
                        type: "INTEGER", 
                        nullable: true, 
                        oldClrType: typeof(int), 
                        oldType: "INTEGER");

            // TtngAngle, TtngTrq and WorkTime come back as NOT NULL REAL columns with default 0.0.
            // Every existing row gets 0.0 in all three, not the value it had before Up ran.
            migrationBuilder.AddColumn<double>(
                        name: "TtngAngle", 
                        table: "T_WaveData", 
                        type: "REAL", 
                        nullable: false, 
                        defaultValue: 0.0);

            migrationBuilder.AddColumn<double>(
                        name: "TtngTrq", 
                        table: "T_WaveData", 
                        type: "REAL", 
                        nullable: false, 
                        defaultValue: 0.0);

            migrationBuilder.AddColumn<double>(
                        name: "WorkTime", 
                        table: "T_WaveData", 
                        type: "REAL", 
                        nullable: false, 
                        defaultValue: 0.0);

            // The seven DateTime columns become nullable again, in the same table set as in Up.
            // Stored values stay, including any DateTime.MinValue defaults written while Up's
            // schema was in place; they are not turned back into null.
            migrationBuilder.AlterColumn<System.DateTime>(
                        name: "DateTime", 
                        table: "T_TighteningHistory", 
                        type: "TEXT", 
                        nullable: true, 
                        oldClrType: typeof(System.DateTime), 
                        oldType: "TEXT");

            migrationBuilder.AlterColumn<System.DateTime>(
                        name: "DateTime", 
                        table: "T_LogToolErr", 
                        type: "TEXT", 
                        nullable: true, 
                        oldClrType: typeof(System.DateTime), 
                        oldType: "TEXT");

            migrationBuilder.AlterColumn<System.DateTime>(
                        name: "DateTime", 
                        table: "T_LogTool", 
                        type: "TEXT", 
                        nullable: true, 
                        oldClrType: typeof(System.DateTime), 
                        oldType: "TEXT");

            migrationBuilder.AlterColumn<System.DateTime>(
                        name: "DateTime", 
                        table: "T_LogStatsTool", 
                        type: "TEXT", 
                        nullable: true, 
                        oldClrType: typeof(System.DateTime), 
                        oldType: "TEXT");

            migrationBuilder.AlterColumn<System.DateTime>(
                        name: "DateTime", 
                        table: "T_LogStatsRecv", 
                        type: "TEXT", 
                        nullable: true, 
                        oldClrType: typeof(System.DateTime), 
                        oldType: "TEXT");

            migrationBuilder.AlterColumn<System.DateTime>(
                        name: "DateTime", 
                        table: "T_LogRecvErr", 
                        type: "TEXT", 
                        nullable: true, 
                        oldClrType: typeof(System.DateTime), 
                        oldType: "TEXT");

            migrationBuilder.AlterColumn<System.DateTime>(
                        name: "DateTime", 
                        table: "T_LogRecv", 
                        type: "TEXT", 
                        nullable: true, 
                        oldClrType: typeof(System.DateTime), 
                        oldType: "TEXT");

            // Restores the earlier Restrict rule. While SQLite enforces foreign keys, deleting a
            // history row that still has wave rows is refused instead of cascading, so under the
            // older schema wave rows must be deleted first.
            migrationBuilder.AddForeignKey(
                name: "FK_T_WaveData_T_TighteningHistory_T_TighteningHistoryId", 
                table: "T_WaveData", 
                column: "T_TighteningHistoryId", 
                principalTable: "T_TighteningHistory", 
                principalColumn: "Id", 
                onDelete: ReferentialAction.Restrict);
        }
        
        /// <summary>
        /// Describes the whole model after Up, using entity names as strings and explicit provider
        /// column types instead of the entity classes. This keeps the method compiling even if
        /// those classes change later. EF Core exposes this description as the migration's
        /// TargetModel.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder) {
            modelBuilder.HasAnnotation("ProductVersion", "5.0.9");
            
            // Every entity below follows the same pattern: Id is an INTEGER key with
            // ValueGeneratedOnAdd, then each property with its SQLite column type, then the table
            // name. Strings without IsRequired map to nullable TEXT, non-nullable int and double
            // map to NOT NULL columns, and int? and double? map to nullable ones.
            modelBuilder.Entity(
                "FasteningManager.DataContract.Entities.T_AppSetting", b => {
                    b.Property<int>("Id").ValueGeneratedOnAdd().HasColumnType("INTEGER");
                    b.Property<string>("ColA").HasColumnType("TEXT");
                    b.Property<string>("ColB").HasColumnType("TEXT");
                    b.Property<string>("ColC").HasColumnType("TEXT");
                    b.Property<string>("ColD").HasColumnType("TEXT");
                    b.Property<string>("Identifier").HasColumnType("TEXT");
                    b.HasKey("Id");
                    b.ToTable("T_AppSetting");
                });
            
            modelBuilder.Entity(
                "FasteningManager.DataContract.Entities.T_CalibrationHistory", b => {
                    b.Property<int>("Id").ValueGeneratedOnAdd().HasColumnType("INTEGER");
                    b.Property<string>("BatteryMfgDate").HasColumnType("TEXT");
                    b.Property<string>("CalibListColUseStartDate").HasColumnType("TEXT");
                    b.Property<string>("CalibrationDate").HasColumnType("TEXT");
                    b.Property<string>("ComIdentifier").HasColumnType("TEXT");
                    b.Property<string>("LastUsedDate").HasColumnType("TEXT");
                    b.Property<string>("MemoList").HasColumnType("TEXT");
                    b.Property<string>("NextCalibration").HasColumnType("TEXT");
                    b.Property<string>("RecvModel").HasColumnType("TEXT");
                    b.Property<string>("RecvName").HasColumnType("TEXT");
                    b.Property<int>("RecvNo").HasColumnType("INTEGER");
                    b.Property<string>("RecvSerial").HasColumnType("TEXT");
                    b.Property<int>("TighteningToolNo").HasColumnType("INTEGER");
                    b.Property<string>("ToolIdentifier").HasColumnType("TEXT");
                    b.Property<string>("ToolModel").HasColumnType("TEXT");
                    b.Property<int>("ToolNo").HasColumnType("INTEGER");
                    // The four totals are double?, so they are stored as nullable REAL and a
                    // missing total is null rather than 0.
                    b.Property<double?>("TotalImpactScrewCount").HasColumnType("REAL");
                    b.Property<double?>("TotalImpactTime").HasColumnType("REAL");
                    b.Property<double?>("TotalScrewCount").HasColumnType("REAL");
                    b.Property<double?>("TotalWorkTime").HasColumnType("REAL");
                    b.HasKey("Id");
                    b.ToTable("T_CalibrationHistory");
                });
            
            // Holds only required integer columns and has no index besides the primary key, so
            // lookups by RecvNo or ToolNo scan the table.
            modelBuilder.Entity(
                "FasteningManager.DataContract.Entities.T_CollectSequence", b => {
                    b.Property<int>("Id").ValueGeneratedOnAdd().HasColumnType("INTEGER");
                    b.Property<int>("LogSeqNo").HasColumnType("INTEGER");
                    b.Property<int>("LogStatsSeqNo").HasColumnType("INTEGER");
                    b.Property<int>("RecvNo").HasColumnType("INTEGER");
                    b.Property<int>("ToolNo").HasColumnType("INTEGER");
                    b.Property<int>("TtngSeqNo").HasColumnType("INTEGER");
                    b.HasKey("Id");
                    b.ToTable("T_CollectSequence");
                });
            
            // DateTime is a non-nullable System.DateTime here, matching the NOT NULL change made
            // by Up; the provider stores it as TEXT.
            modelBuilder.Entity(
                "FasteningManager.DataContract.Entities.T_LogRecv", b => {
                    b.Property<int>("Id").ValueGeneratedOnAdd().HasColumnType("INTEGER");
                    b.Property<System.DateTime>("DateTime").HasColumnType("TEXT");
                    b.Property<string>("EventCode").HasColumnType("TEXT");
                    b.Property<string>("LogLevel").HasColumnType("TEXT");
                    b.Property<int>("LogNo").HasColumnType("INTEGER");
                    b.Property<string>("LogText").HasColumnType("TEXT");
                    b.Property<string>("RecvModel").HasColumnType("TEXT");
                    b.Property<string>("RecvName").HasColumnType("TEXT");
                    b.Property<int>("RecvNo").HasColumnType("INTEGER");
                    b.Property<string>("RecvSerial").HasColumnType("TEXT");
                    b.HasKey("Id");
                    // Composite index with DateTime as its leading column. It serves queries that
                    // filter or sort by DateTime, optionally narrowed by RecvNo, but a query on
                    // RecvNo alone cannot seek on it.
                    b.HasIndex(
                        new[] {
                            "DateTime", 
                            "RecvNo"
                        });
                    b.ToTable("T_LogRecv");
                });
            
            modelBuilder.Entity(
                "FasteningManager.DataContract.Entities.T_LogRecvErr", b => {
                    b.Property<int>("Id").ValueGeneratedOnAdd().HasColumnType("INTEGER");
                    b.Property<System.DateTime>("DateTime").HasColumnType("TEXT");
                    b.Property<string>("EventCode").HasColumnType("TEXT");
                    b.Property<string>("LogLevel").HasColumnType("TEXT");
                    b.Property<int>("LogNo").HasColumnType("INTEGER");
                    b.Property<string>("LogText").HasColumnType("TEXT");
                    b.Property<string>("RecvModel").HasColumnType("TEXT");
                    b.Property<string>("RecvName").HasColumnType("TEXT");
                    b.Property<int>("RecvNo").HasColumnType("INTEGER");
                    b.Property<string>("RecvSerial").HasColumnType("TEXT");
                    b.HasKey("Id");
                    // The error table's index adds Id as a final column, so rows sharing DateTime
                    // and RecvNo are ordered inside the index by Id.
                    b.HasIndex(
                        new[] {
                            "DateTime", 
                            "RecvNo", 
                            "Id"
                        });
                    b.ToTable("T_LogRecvErr");
                });
            
            // Mostly required INTEGER counters, with TlsComErr, WifiDataPacket and WifiMnmtPacket
            // as REAL. Each property name is the exact column name as spelled here.
            modelBuilder.Entity(
                "FasteningManager.DataContract.Entities.T_LogStatsRecv", b => {
                    b.Property<int>("Id").ValueGeneratedOnAdd().HasColumnType("INTEGER");
                    b.Property<System.DateTime>("DateTime").HasColumnType("TEXT");
                    b.Property<int>("EtherAtlasDisconnect").HasColumnType("INTEGER");
                    b.Property<int>("EtherAtlasRecvPacketE").HasColumnType("INTEGER");
                    b.Property<int>("EtherAtlasRecvPacketS").HasColumnType("INTEGER");
                    b.Property<int>("EtherAtlasSendPacketE").HasColumnType("INTEGER");
                    b.Property<int>("EtherAtlasSendPacketS").HasColumnType("INTEGER");
                    b.Property<int>("EtherHttpRecvPacketE").HasColumnType("INTEGER");
                    b.Property<int>("EtherHttpRecvPacketS").HasColumnType("INTEGER");
                    b.Property<int>("EtherHttpSendPacketE").HasColumnType("INTEGER");
                    b.Property<int>("EtherHttpSendPacketS").HasColumnType("INTEGER");
                    b.Property<int>("EtherTlsDiscnnect").HasColumnType("INTEGER");
                    b.Property<int>("EtherTlsEstablish").HasColumnType("INTEGER");
                    b.Property<int>("LogNo").HasColumnType("INTEGER");
                    b.Property<int>("RS232AckRecv").HasColumnType("INTEGER");
                    b.Property<int>("RS232AckSned").HasColumnType("INTEGER");
                    b.Property<int>("RS232CommnadRecv").HasColumnType("INTEGER");
                    b.Property<int>("RS232CommnadSendE").HasColumnType("INTEGER");
                    b.Property<int>("RS232CommnadSendS").HasColumnType("INTEGER");
                    b.Property<int>("RS232Discnnect").HasColumnType("INTEGER");
                    b.Property<int>("RS232NakRecv").HasColumnType("INTEGER");
                    b.Property<int>("RS232NakSend").HasColumnType("INTEGER");
                    b.Property<string>("RecvModel").HasColumnType("TEXT");
                    b.Property<string>("RecvName").HasColumnType("TEXT");
                    b.Property<int>("RecvNo").HasColumnType("INTEGER");
                    b.Property<string>("RecvSerial").HasColumnType("TEXT");
                    b.Property<double>("TlsComErr").HasColumnType("REAL");
                    b.Property<int>("TlsDisconnect").HasColumnType("INTEGER");
                    b.Property<int>("TlsRecvPacket").HasColumnType("INTEGER");
                    b.Property<int>("TlsSendPacket").HasColumnType("INTEGER");
                    b.Property<double>("WifiDataPacket").HasColumnType("REAL");
                    b.Property<int>("WifiDiscnnect").HasColumnType("INTEGER");
                    b.Property<double>("WifiMnmtPacket").HasColumnType("REAL");
                    b.Property<int>("WifiRecvPacket").HasColumnType("INTEGER");
                    b.Property<int>("WifiSnedPacket").HasColumnType("INTEGER");
                    b.HasKey("Id");
                    b.HasIndex(
                        new[] {
                            "DateTime", 
                            "RecvNo"
                        });
                    b.ToTable("T_LogStatsRecv");
                });
            
            // The index key extends to ToolNo, so lookups by DateTime, receiver and tool can use
            // all three columns.
            modelBuilder.Entity(
                "FasteningManager.DataContract.Entities.T_LogStatsTool", b => {
                    b.Property<int>("Id").ValueGeneratedOnAdd().HasColumnType("INTEGER");
                    b.Property<System.DateTime>("DateTime").HasColumnType("TEXT");
                    b.Property<int>("LogNo").HasColumnType("INTEGER");
                    b.Property<double>("MacDataPacket").HasColumnType("REAL");
                    b.Property<int>("MacDiscnnect").HasColumnType("INTEGER");
                    b.Property<double>("MacMnmtPacket").HasColumnType("REAL");
                    b.Property<double>("MacPhySpeed").HasColumnType("REAL");
                    b.Property<int>("MacRecvPacket").HasColumnType("INTEGER");
                    b.Property<int>("MacSendPacket").HasColumnType("INTEGER");
                    b.Property<string>("RecvModel").HasColumnType("TEXT");
                    b.Property<string>("RecvName").HasColumnType("TEXT");
                    b.Property<int>("RecvNo").HasColumnType("INTEGER");
                    b.Property<string>("RecvSerial").HasColumnType("TEXT");
                    b.Property<double>("TlsComErr").HasColumnType("REAL");
                    b.Property<int>("TlsDiscnnect").HasColumnType("INTEGER");
                    b.Property<int>("TlsRecvPacket").HasColumnType("INTEGER");
                    b.Property<int>("TlsSendPacket").HasColumnType("INTEGER");
                    b.Property<int>("ToolNo").HasColumnType("INTEGER");
                    b.Property<string>("WifiChannel").HasColumnType("TEXT");
                    b.HasKey("Id");
                    b.HasIndex(
                        new[] {
                            "DateTime", 
                            "RecvNo", 
                            "ToolNo"
                        });
                    b.ToTable("T_LogStatsTool");
                });
            
            // Same layout as T_LogRecv, but without LogLevel and with ToolNo, which also becomes
            // the third index column.
            modelBuilder.Entity(
                "FasteningManager.DataContract.Entities.T_LogTool", b => {
                    b.Property<int>("Id").ValueGeneratedOnAdd().HasColumnType("INTEGER");
                    b.Property<System.DateTime>("DateTime").HasColumnType("TEXT");
                    b.Property<string>("EventCode").HasColumnType("TEXT");
                    b.Property<int>("LogNo").HasColumnType("INTEGER");
                    b.Property<string>("LogText").HasColumnType("TEXT");
                    b.Property<string>("RecvModel").HasColumnType("TEXT");
                    b.Property<string>("RecvName").HasColumnType("TEXT");
                    b.Property<int>("RecvNo").HasColumnType("INTEGER");
                    b.Property<string>("RecvSerial").HasColumnType("TEXT");
                    b.Property<int>("ToolNo").HasColumnType("INTEGER");
                    b.HasKey("Id");
                    b.HasIndex(
                        new[] {
                            "DateTime", 
                            "RecvNo", 
                            "ToolNo"
                        });
                    b.ToTable("T_LogTool");
                });
            
            modelBuilder.Entity(
                "FasteningManager.DataContract.Entities.T_LogToolErr", b => {
                    b.Property<int>("Id").ValueGeneratedOnAdd().HasColumnType("INTEGER");
                    b.Property<System.DateTime>("DateTime").HasColumnType("TEXT");
                    b.Property<string>("EventCode").HasColumnType("TEXT");
                    b.Property<int>("LogNo").HasColumnType("INTEGER");
                    b.Property<string>("LogText").HasColumnType("TEXT");
                    b.Property<string>("RecvModel").HasColumnType("TEXT");
                    b.Property<string>("RecvName").HasColumnType("TEXT");
                    b.Property<int>("RecvNo").HasColumnType("INTEGER");
                    b.Property<string>("RecvSerial").HasColumnType("TEXT");
                    b.Property<int>("ToolNo").HasColumnType("INTEGER");
                    b.HasKey("Id");
                    // A four-column index ending in Id, mirroring T_LogRecvErr with ToolNo added.
                    b.HasIndex(
                        new[] {
                            "DateTime", 
                            "RecvNo", 
                            "ToolNo", 
                            "Id"
                        });
                    b.ToTable("T_LogToolErr");
                });
            
            modelBuilder.Entity(
                "FasteningManager.DataContract.Entities.T_PagingErrorHistory", b => {
                    b.Property<int>("Id").ValueGeneratedOnAdd().HasColumnType("INTEGER");
                    b.Property<int>("DataId").HasColumnType("INTEGER");
                    // The SQLite provider stores bool as INTEGER, 0 for false and 1 for true.
                    b.Property<bool>("IsTool").HasColumnType("INTEGER");
                    b.HasKey("Id");
                    b.ToTable("T_PagingErrorHistory");
                });
            
            // Only DataId besides the key. No foreign key is declared, so DataId is not checked
            // against any table.
            modelBuilder.Entity(
                "FasteningManager.DataContract.Entities.T_PagingTtngHistory", b => {
                    b.Property<int>("Id").ValueGeneratedOnAdd().HasColumnType("INTEGER");
                    b.Property<int>("DataId").HasColumnType("INTEGER");
                    b.HasKey("Id");
                    b.ToTable("T_PagingTtngHistory");
                });
            
            // Every string column here is nullable TEXT; RecvNo is the only required value besides
            // the key.
            modelBuilder.Entity(
                "FasteningManager.DataContract.Entities.T_RecvSetting", b => {
                    b.Property<int>("Id").ValueGeneratedOnAdd().HasColumnType("INTEGER");
                    b.Property<string>("IpAddr").HasColumnType("TEXT");
                    b.Property<string>("Password").HasColumnType("TEXT");
                    b.Property<string>("RecvModel").HasColumnType("TEXT");
                    b.Property<string>("RecvName").HasColumnType("TEXT");
                    b.Property<int>("RecvNo").HasColumnType("INTEGER");
                    b.Property<string>("RecvSerial").HasColumnType("TEXT");
                    b.Property<string>("UserId").HasColumnType("TEXT");
                    b.HasKey("Id");
                    b.ToTable("T_RecvSetting");
                });
            
            // Principal side of the wave-data relationship. Most measurements are int? or double?
            // and may be null, while DateTime, RecvNo, SeqNo and ToolNo are required.
            modelBuilder.Entity(
                "FasteningManager.DataContract.Entities.T_TighteningHistory", b => {
                    b.Property<int>("Id").ValueGeneratedOnAdd().HasColumnType("INTEGER");
                    b.Property<int?>("BatchCount").HasColumnType("INTEGER");
                    b.Property<int?>("BatchNum").HasColumnType("INTEGER");
                    b.Property<int?>("BatteryLevel").HasColumnType("INTEGER");
                    b.Property<string>("BatteryMfgDate").HasColumnType("TEXT");
                    b.Property<double?>("CollectConvTrq").HasColumnType("REAL");
                    b.Property<string>("ComIdentifier").HasColumnType("TEXT");
                    b.Property<int?>("ControlMode").HasColumnType("INTEGER");
                    b.Property<double?>("ConvLowerTrq").HasColumnType("REAL");
                    b.Property<double?>("ConvResultTrq").HasColumnType("REAL");
                    b.Property<double?>("ConvUpperTrq").HasColumnType("REAL");
                    b.Property<int?>("Count").HasColumnType("INTEGER");
                    b.Property<System.DateTime>("DateTime").HasColumnType("TEXT");
                    b.Property<string>("ErrMessage").HasColumnType("TEXT");
                    b.Property<int?>("FwdRev").HasColumnType("INTEGER");
                    b.Property<int?>("ImpactCount").HasColumnType("INTEGER");
                    b.Property<double?>("LowerNoLoadAng").HasColumnType("REAL");
                    b.Property<double?>("LowerRoundPulse").HasColumnType("REAL");
                    b.Property<double?>("LowerSeatedAng").HasColumnType("REAL");
                    b.Property<double?>("LowerTrq").HasColumnType("REAL");
                    b.Property<double?>("LowerTtngTime").HasColumnType("REAL");
                    b.Property<double?>("NoLoadAng").HasColumnType("REAL");
                    b.Property<string>("NokMessage").HasColumnType("TEXT");
                    b.Property<double?>("OffsetCt").HasColumnType("REAL");
                    b.Property<double?>("OffsetDt").HasColumnType("REAL");
                    b.Property<int?>("OkNok").HasColumnType("INTEGER");
                    b.Property<string>("RecvModel").HasColumnType("TEXT");
                    b.Property<string>("RecvName").HasColumnType("TEXT");
                    b.Property<int>("RecvNo").HasColumnType("INTEGER");
                    b.Property<string>("RecvSerial").HasColumnType("TEXT");
                    b.Property<double?>("ResultTrq").HasColumnType("REAL");
                    b.Property<double?>("RoundPulse").HasColumnType("REAL");
                    b.Property<double?>("SeatedAng").HasColumnType("REAL");
                    b.Property<int>("SeqNo").HasColumnType("INTEGER");
                    b.Property<double?>("ShutoffTrq").HasColumnType("REAL");
                    b.Property<int?>("TighteningPgNo").HasColumnType("INTEGER");
                    b.Property<string>("ToolIdentifier").HasColumnType("TEXT");
                    b.Property<string>("ToolModel").HasColumnType("TEXT");
                    b.Property<int>("ToolNo").HasColumnType("INTEGER");
                    b.Property<double?>("TotalImpactScrewCount").HasColumnType("REAL");
                    b.Property<double?>("TotalImpactTime").HasColumnType("REAL");
                    b.Property<double?>("TotalScrewCount").HasColumnType("REAL");
                    b.Property<double?>("TotalWorkTime").HasColumnType("REAL");
                    b.Property<double?>("TtngTime").HasColumnType("REAL");
                    b.Property<double?>("UpperNoLoadAng").HasColumnType("REAL");
                    b.Property<double?>("UpperRoundPulse").HasColumnType("REAL");
                    b.Property<double?>("UpperSeatedAng").HasColumnType("REAL");
                    b.Property<double?>("UpperTrq").HasColumnType("REAL");
                    b.Property<double?>("UpperTtngTime").HasColumnType("REAL");
                    b.Property<double?>("WorkTime").HasColumnType("REAL");
                    b.HasKey("Id");
                    b.HasIndex(
                        new[] {
                            "DateTime", 
                            "RecvNo", 
                            "ToolNo"
                        });
                    b.ToTable("T_TighteningHistory");
                });
            
            // Not altered by Up: DateTime stays DateTime? and nullable, and the torque values are
            // TEXT, not REAL.
            modelBuilder.Entity(
                "FasteningManager.DataContract.Entities.T_TorqueCheckHistory", b => {
                    b.Property<int>("Id").ValueGeneratedOnAdd().HasColumnType("INTEGER");
                    b.Property<System.DateTime?>("DateTime").HasColumnType("TEXT");
                    b.Property<int>("RecvNo").HasColumnType("INTEGER");
                    b.Property<string>("SetTorque").HasColumnType("TEXT");
                    b.Property<int>("ToolNo").HasColumnType("INTEGER");
                    b.Property<string>("TorqueCheck1").HasColumnType("TEXT");
                    b.Property<string>("TorqueCheck2").HasColumnType("TEXT");
                    b.HasKey("Id");
                    b.ToTable("T_TorqueCheckHistory");
                });
            
            // Shape of T_WaveData after Up: the key, the nullable BLOB Data, the required DataNum
            // and the required link column.
            modelBuilder.Entity(
                "FasteningManager.DataContract.Entities.T_WaveData", b => {
                    b.Property<int>("Id").ValueGeneratedOnAdd().HasColumnType("INTEGER");
                    b.Property<byte[]>("Data").HasColumnType("BLOB");
                    b.Property<int>("DataNum").HasColumnType("INTEGER");
                    // A plain int, not int?, matching Up's change to nullable: false.
                    b.Property<int>("T_TighteningHistoryId")
                        .HasColumnType("INTEGER");
                    b.HasKey("Id");
                    // Indexes the foreign-key column, so SQLite can find a history row's wave
                    // rows, including during a cascade delete, without scanning the whole table.
                    b.HasIndex("T_TighteningHistoryId");
                    b.ToTable("T_WaveData");
                });
            
            // Two required integers; the model declares no relationship for this table.
            modelBuilder.Entity(
                "FasteningManager.DataContract.Entities.T_WaveDataCount", b => {
                    b.Property<int>("Id").ValueGeneratedOnAdd().HasColumnType("INTEGER");
                    b.Property<int>("Count").HasColumnType("INTEGER");
                    b.HasKey("Id");
                    b.ToTable("T_WaveDataCount");
                });
            
            // A second Entity call for the same name; EF Core merges it with the earlier
            // T_WaveData configuration, so the properties come from the first block and the
            // relationship from this one.
            modelBuilder.Entity(
                "FasteningManager.DataContract.Entities.T_WaveData", b => {
                    // Each wave row references one T_TighteningHistory through the
                    // T_TighteningHistory navigation. WithMany() with no argument means the
                    // history entity has no collection navigation back. Cascade and IsRequired
                    // mirror the constraint created at the end of Up.
                    b.HasOne(
                        "FasteningManager.DataContract.Entities.T_TighteningHistory", 
                        "T_TighteningHistory")
                        .WithMany()
                        .HasForeignKey("T_TighteningHistoryId")
                        .OnDelete(DeleteBehavior.Cascade)
                        .IsRequired();
                    // Declares T_TighteningHistory as a navigation on the wave-data entity, so
                    // queries can load the related history row through it.
                    b.Navigation("T_TighteningHistory");
                });
        }
    }
}
