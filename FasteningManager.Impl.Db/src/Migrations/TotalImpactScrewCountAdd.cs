/*
 * Adds a nullable REAL column named TotalImpactScrewCount to the T_CalibrationHistory table,
 * removes it again on rollback, and records the complete entity model expected once that column
 * exists. The migrations runner calls Up when applying and Down when reverting. Neither method
 * touches existing rows, so calibration records stored earlier carry NULL in the new column.
 * BuildTargetModel never changes the database: it rebuilds every table, key, index and
 * relationship the context maps, using entity type name strings, for the migrations tooling to
 * read in place of the live classes. Up, Down and the T_CalibrationHistory block in
 * BuildTargetModel must agree on the column's name, table, type and nullability.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

namespace FasteningManager.Impl.Db.Migrations
{
    /// <summary>
    /// Binds this migration to DataBaseContext, so it is discovered and applied only for that
    /// context. The Migration attribute below supplies the id that is written to the migrations
    /// history table once Up succeeds, and migrations are ordered by that id.
    /// </summary>
    [DbContext(typeof(DataBaseContext))]
    [Migration("20220315105240_TotalImpactScrewCountAdd")]
    public class TotalImpactScrewCountAdd : Migration
    {
        /// <summary>
        /// Applies the change with a single AddColumn on an existing table. Nothing is backfilled,
        /// so every row already in T_CalibrationHistory reads NULL for the new column until code
        /// writes it. A row inserted later with the property left unset also stays NULL.
        /// </summary>
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // nullable: true is what lets the column be added to a table that already holds rows
            // without a default value. The double type and REAL store type must match the double?
            // property declared for this table in BuildTargetModel. Otherwise the next generated
            // migration would contain an AlterColumn to reconcile them.
            migrationBuilder.AddColumn<double>(
                name: "TotalImpactScrewCount",
                table: "T_CalibrationHistory",
                type: "REAL",
                nullable: true);
        }

        /// <summary>
        /// Reverses Up exactly and runs only when the database is migrated to a target below this
        /// migration.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Dropping the column discards every value stored in it. Reverting and then reapplying
            // Up therefore gives NULL in all rows rather than restoring the old numbers. The name
            // and table strings must be identical to those used in Up.
            migrationBuilder.DropColumn(
                name: "TotalImpactScrewCount",
                table: "T_CalibrationHistory");
        }

        /// <summary>
        /// Describes the full model as it stands once Up has run, using only string names and store
        /// types so that it does not depend on the current entity classes. It is read by the
        /// migrations tooling and is never executed against the database. Editing it changes what
        /// future migrations are generated against, not the schema itself.
        /// </summary>
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
#pragma warning disable 612, 618
            modelBuilder
                .HasAnnotation("ProductVersion", "5.0.9");

            // Each entity is named by its full type name as a string rather than a typeof
            // reference, and that string must match the mapped type for model comparison to line
            // up. In this snapshot the properties after Id appear sorted by name.
            modelBuilder.Entity("FasteningManager.DataContract.Entities.T_AppSetting", b =>
                {
                    // ValueGeneratedOnAdd on the integer key means the database supplies Id on
                    // insert. Inserting code leaves it at zero and reads the generated value back
                    // after saving. Every entity below repeats this pattern.
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // ColA to ColD and Identifier are plain nullable TEXT. None of them has an
                    // index or a uniqueness rule, so several rows may share the same Identifier.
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

                    // Id is the only key on this table. Nothing else here is indexed, so lookups
                    // by Identifier have no index to use.
                    b.HasKey("Id");

                    b.ToTable("T_AppSetting");
                });

            // Target shape of the table that Up alters. Besides the strings, only the four double?
            // columns accept NULL. RecvNo, TighteningToolNo and ToolNo are non-nullable int and so
            // NOT NULL columns; an insert that leaves them unset stores 0.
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

                    // This is the column Up adds: double? with store type REAL, matching nullable:
                    // true in AddColumn. If the property became a non-nullable double, a later
                    // migration would have to alter the column and deal with the NULLs already
                    // stored in it.
                    b.Property<double?>("TotalImpactScrewCount")
                        .HasColumnType("REAL");

                    // TotalImpactTime, TotalScrewCount and TotalWorkTime have the same double?
                    // REAL shape as the new column, but Up leaves them untouched.
                    // TotalImpactScrewCount is the only column this migration adds to the table.
                    b.Property<double?>("TotalImpactTime")
                        .HasColumnType("REAL");

                    b.Property<double?>("TotalScrewCount")
                        .HasColumnType("REAL");

                    b.Property<double?>("TotalWorkTime")
                        .HasColumnType("REAL");

                    b.HasKey("Id");

                    b.ToTable("T_CalibrationHistory");
                });

            // Every column except Id is a non-nullable int, so each row always holds a number for
            // LogSeqNo, LogStatsSeqNo, RecvNo, ToolNo and TtngSeqNo, with 0 when one is unset on
            // insert. No index or uniqueness rule exists, so nothing in the schema stops two rows
            // from having the same RecvNo and ToolNo.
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

            // Log entries keyed by Id. DateTime is nullable, so a row can exist without a
            // timestamp, and such rows hold NULL in the leading column of the index below.
            modelBuilder.Entity("FasteningManager.DataContract.Entities.T_LogRecv", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<System.DateTime?>("DateTime")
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

                    // Composite index with DateTime first and RecvNo second. It serves queries
                    // that filter or sort by time, or by time together with RecvNo. A filter on
                    // RecvNo alone cannot use it as a leading prefix. The index name is derived by
                    // convention from the table and column names.
                    b.HasIndex("DateTime", "RecvNo");

                    b.ToTable("T_LogRecv");
                });

            // Has the same columns as T_LogRecv but lives in its own table. No key links rows in
            // one table to rows in the other.
            modelBuilder.Entity("FasteningManager.DataContract.Entities.T_LogRecvErr", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<System.DateTime?>("DateTime")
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

                    // Unlike the T_LogRecv index, this one adds Id as a third column. Entries that
                    // share a DateTime and RecvNo are then held in Id order inside the index, so a
                    // time-ordered read can break ties by key without a separate sort.
                    b.HasIndex("DateTime", "RecvNo", "Id");

                    b.ToTable("T_LogRecvErr");
                });

            // Holds counter values per RecvNo and timestamp. Every counter is non-nullable, so
            // each insert writes a value for all of them, 0 when a property is unset. TlsComErr,
            // WifiDataPacket and WifiMnmtPacket are double stored as REAL; the remaining counters
            // are int stored as INTEGER.
            modelBuilder.Entity("FasteningManager.DataContract.Entities.T_LogStatsRecv", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<System.DateTime?>("DateTime")
                        .HasColumnType("TEXT");

                    // These property name strings must match the entity's property names character
                    // for character, because model comparison pairs columns by name. A name
                    // spelled differently would be read as one dropped column plus one new column.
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

                    // Uses the same DateTime-then-RecvNo layout as the T_LogRecv index, with the
                    // same leading-prefix rule.
                    b.HasIndex("DateTime", "RecvNo");

                    b.ToTable("T_LogStatsRecv");
                });

            // Per-tool counterpart of T_LogStatsRecv that also carries ToolNo. MacDataPacket,
            // MacMnmtPacket, MacPhySpeed and TlsComErr are REAL and the other counters are
            // INTEGER. WifiChannel is the only text value apart from the Recv descriptive columns.
            modelBuilder.Entity("FasteningManager.DataContract.Entities.T_LogStatsTool", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<System.DateTime?>("DateTime")
                        .HasColumnType("TEXT");

                    b.Property<int>("LogNo")
                        .HasColumnType("INTEGER");

                    b.Property<double>("MacDataPacket")
                        .HasColumnType("REAL");

                    b.Property<int>("MacDiscnnect")
                        .HasColumnType("INTEGER");

                    b.Property<double>("MacMnmtPacket")
                        .HasColumnType("REAL");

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

                    // Three-column index on DateTime, then RecvNo, then ToolNo. A query can use it
                    // when it constrains a leading run of these columns, for example DateTime
                    // alone, or DateTime with RecvNo.
                    b.HasIndex("DateTime", "RecvNo", "ToolNo");

                    b.ToTable("T_LogStatsTool");
                });

            // Tool-level log entries: the same shape as T_LogRecv plus ToolNo, but with no
            // LogLevel column.
            modelBuilder.Entity("FasteningManager.DataContract.Entities.T_LogTool", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<System.DateTime?>("DateTime")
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

                    b.HasIndex("DateTime", "RecvNo", "ToolNo");

                    b.ToTable("T_LogTool");
                });

            // Has the same columns as T_LogTool, kept in a separate table with no key linking the
            // two.
            modelBuilder.Entity("FasteningManager.DataContract.Entities.T_LogToolErr", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<System.DateTime?>("DateTime")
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

                    // Ends with Id for the same tie-breaking reason as the T_LogRecvErr index.
                    // Because Id is the primary key, each row's four-column combination is
                    // distinct, even though the index is not declared unique.
                    b.HasIndex("DateTime", "RecvNo", "ToolNo", "Id");

                    b.ToTable("T_LogToolErr");
                });

            // Connection settings per RecvNo, where every column except RecvNo is nullable TEXT.
            // RecvNo has no index or uniqueness rule, so the schema allows more than one row with
            // the same number.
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

            // The widest table in the model. Nearly every measurement is int? or double?, so a row
            // can be stored with only the values a given result supplies.
            modelBuilder.Entity("FasteningManager.DataContract.Entities.T_TighteningHistory", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // BatchCount, BatchNum, BatteryLevel, ControlMode, Count, FwdRev, ImpactCount,
                    // OkNok and TighteningPgNo are int? stored as INTEGER. Torque, angle, pulse
                    // and time values are double? stored as REAL. NULL in any of them means the
                    // value was not written, which is distinct from zero.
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

                    // The timestamp is nullable here too, and it leads the index declared at the
                    // end of this block.
                    b.Property<System.DateTime?>("DateTime")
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

                    // RecvNo, SeqNo and ToolNo are the only non-nullable values besides Id, so
                    // every stored result carries them, with 0 when one is unset on insert.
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

                    // These Total columns have the same double? REAL shape that Up now gives
                    // T_CalibrationHistory. Up does not modify this table.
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

                    // Same three-column DateTime, RecvNo, ToolNo layout as the T_LogTool index. A
                    // query gets the most from it by constraining DateTime first.
                    b.HasIndex("DateTime", "RecvNo", "ToolNo");

                    b.ToTable("T_TighteningHistory");
                });

            // SetTorque, TorqueCheck1 and TorqueCheck2 are strings stored as TEXT rather than
            // numbers, so numeric comparison or sorting on them needs conversion in code. RecvNo
            // and ToolNo are NOT NULL ints, and the table has no index besides the key.
            modelBuilder.Entity("FasteningManager.DataContract.Entities.T_TorqueCheckHistory", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    b.Property<System.DateTime?>("DateTime")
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

            // Sample rows that belong to a tightening result. TotalImpact, TtngAngle, TtngTrq and
            // WorkTime are non-nullable, so every sample stores all four values.
            modelBuilder.Entity("FasteningManager.DataContract.Entities.T_WaveData", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

                    // Foreign key to T_TighteningHistory.Id. Because it is int?, it may be NULL,
                    // which makes the relationship optional and allows samples that have no parent
                    // row.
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

                    // Index on the foreign key column, so that fetching the samples of one
                    // tightening result does not require reading the whole table. By convention a
                    // foreign key gets such an index.
                    b.HasIndex("T_TighteningHistoryId");

                    b.ToTable("T_WaveData");
                });

            // Relationships are configured in separate blocks after all entities are declared, so
            // both ends exist before they are linked. Calling Entity again with the same name adds
            // to that entity's configuration rather than replacing it.
            modelBuilder.Entity("FasteningManager.DataContract.Entities.T_WaveData", b =>
                {
                    // HasOne with a null navigation means T_WaveData has no property pointing back
                    // to its parent, while WithMany names the WaveDatas collection on
                    // T_TighteningHistory. No OnDelete is given, so the default for an optional
                    // relationship applies: when a parent is deleted while its samples are loaded,
                    // the context sets their foreign key to NULL instead of deleting them.
                    b.HasOne("FasteningManager.DataContract.Entities.T_TighteningHistory", null)
                        .WithMany("WaveDatas")
                        .HasForeignKey("T_TighteningHistoryId");
                });

            modelBuilder.Entity("FasteningManager.DataContract.Entities.T_TighteningHistory", b =>
                {
                    // Declares WaveDatas as the collection navigation on the principal side of the
                    // relationship configured just above. The name must match the one given to
                    // WithMany.
                    b.Navigation("WaveDatas");
                });
#pragma warning restore 612, 618
        }
    }
}
