using System;
using FasteningManager.Impl.Db;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace FasteningManager.Impl.Db.Migrations
{
    [DbContext(typeof(DataBaseContext))]
    [Migration("20220301000000_Initial")]
    public partial class Initial : Migration
    {
        protected override void BuildTargetModel(ModelBuilder modelBuilder)
        {
            modelBuilder
                .HasAnnotation("ProductVersion", "5.0.9");

            modelBuilder.Entity("FasteningManager.DataContract.Entities.T_AppSetting", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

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

                    b.Property<double?>("TotalImpactTime")
                        .HasColumnType("REAL");

                    b.Property<double?>("TotalScrewCount")
                        .HasColumnType("REAL");

                    b.Property<double?>("TotalWorkTime")
                        .HasColumnType("REAL");

                    b.HasKey("Id");

                    b.ToTable("T_CalibrationHistory");
                });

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

            modelBuilder.Entity("FasteningManager.DataContract.Entities.T_LogRecv", b =>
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

                    b.HasIndex("DateTime", "RecvNo");

                    b.ToTable("T_LogRecv");
                });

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

                    b.HasIndex("DateTime", "RecvNo", "Id");

                    b.ToTable("T_LogRecvErr");
                });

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

                    b.HasIndex("DateTime", "RecvNo", "ToolNo");

                    b.ToTable("T_LogStatsTool");
                });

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

                    b.HasIndex("DateTime", "RecvNo", "ToolNo");

                    b.ToTable("T_LogTool");
                });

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

                    b.HasIndex("DateTime", "RecvNo", "ToolNo", "Id");

                    b.ToTable("T_LogToolErr");
                });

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

            modelBuilder.Entity("FasteningManager.DataContract.Entities.T_TighteningHistory", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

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

                    b.HasIndex("DateTime", "RecvNo", "ToolNo");

                    b.ToTable("T_TighteningHistory");
                });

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

            modelBuilder.Entity("FasteningManager.DataContract.Entities.T_WaveData", b =>
                {
                    b.Property<int>("Id")
                        .ValueGeneratedOnAdd()
                        .HasColumnType("INTEGER");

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

                    b.HasIndex("T_TighteningHistoryId");

                    b.ToTable("T_WaveData");
                });

            modelBuilder.Entity("FasteningManager.DataContract.Entities.T_WaveData", b =>
                {
                    b.HasOne("FasteningManager.DataContract.Entities.T_TighteningHistory", null)
                        .WithMany("WaveDatas")
                        .HasForeignKey("T_TighteningHistoryId");
                });

            modelBuilder.Entity("FasteningManager.DataContract.Entities.T_TighteningHistory", b =>
                {
                    b.Navigation("WaveDatas");
                });
        }
    }
}
