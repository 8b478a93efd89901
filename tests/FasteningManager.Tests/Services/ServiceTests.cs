/*
 * Exercises the services over the temporary database from TempDatabaseTestBase, apart from the
 * vacuum test, which uses the program's own database file and shares the program start tests'
 * collection. Each test builds repositories on Connection, wraps them in a service with the base
 * Logger, seeds rows through Add, and then checks the result. The results checked are stored
 * settings, maintenance dates, CSV exports (file names, Resources headers, and the separator and
 * decimal comma of CsvFormat.CommaAndSemiColon), graph data, and edits of the torque check input
 * row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FasteningManager.Core.Exceptions;
using FasteningManager.Core.Logger;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Impl.Db;
using FasteningManager.Repositories;
using FasteningManager.Services;
using FasteningManager.Services.Interfaces;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Xunit;

using Res = FasteningManager.Resources.Properties.Resources;

namespace FasteningManager.Tests.Services
{
    public class AppSettingServiceTests : TempDatabaseTestBase
    {
        [Fact]
        public void FirstLaunchStoresOneRow_ReloadReadsTheSameIdentifier()
        {
            var repo = new AppSettingRepository { ConnectionString = Connection };
            var first = new AppSettingService(repo, Logger);
            // The first Initialize on an empty table stores the settings row. The second service,
            // on its own repository, only reads it back.
            first.Initialize();

            var second = new AppSettingService(new AppSettingRepository { ConnectionString = Connection }, Logger);
            second.Initialize();

            // Two initializations still leave one row.
            Assert.Single(repo.GetAll());
            Assert.True(Guid.TryParse(first.Identifier, out _));
            Assert.Equal(first.Identifier, second.Identifier);
            // The stored identifier is encrypted, not the plain Guid.
            Assert.NotEqual(first.Identifier, repo.GetAll().Single().Identifier);
            // The salt read back matches the one stored by the first start.
            Assert.Equal(first.RecvSalt, second.RecvSalt);
        }
    }

    public class MaintenanceServiceTests : TempDatabaseTestBase
    {
        /// <summary>
        /// Initialize runs before the service is used. Tests call this again to read settings back
        /// from the database rather than from the earlier service object.
        /// </summary>
        private MaintenanceService NewService()
        {
            var service = new MaintenanceService(new MaintenanceRepository { ConnectionString = Connection }, Logger);
            service.Initialize();
            return service;
        }

        /// <summary>
        /// Only the Weekly or the Monthly section is filled, depending on the frequency. The CSV
        /// format and folder are set away from their defaults so that a reload proves they were
        /// stored.
        /// </summary>
        private static MaintenanceInformation Auto(MaintenanceFrequency frequency, MaintenanceWeekOfMonth week, MaintenanceDayOfWeek day, MaintenanceOclock hour)
        {
            var info = new MaintenanceInformation { IsAuto = true, Frequency = frequency, CsvFormat = CsvFormat.CommaAndSemiColon, CsvSaveFolder = "out" };
            var auto = frequency == MaintenanceFrequency.Weekly ? info.Weekly : info.Monthly;
            auto.WeekOfMonth = week;
            auto.DayOfWeek = day;
            auto.Oclock = hour;
            return info;
        }

        [Fact]
        public void FirstSettingsAreDefaults_SavedSettingsLoadBack()
        {
            var service = NewService();
            var initial = service.GetSetting();
            Assert.False(initial.IsAuto);
            Assert.Equal(MaintenanceFrequency.Weekly, initial.Frequency);
            Assert.Equal(MaintenanceDayOfWeek.Monday, initial.Weekly.DayOfWeek);
            Assert.Equal(CsvFormat.PerioudAndComma, initial.CsvFormat);
            // With IsAuto off there is no scheduled date.
            Assert.Null(service.GetScheduledDate(DateTime.Now));

            service.SaveSetting(Auto(MaintenanceFrequency.Monthly, MaintenanceWeekOfMonth.Third, MaintenanceDayOfWeek.Friday, MaintenanceOclock.Oclock22));
            // A fresh service reads what SaveSetting wrote.
            var loaded = NewService().GetSetting();

            Assert.True(loaded.IsAuto);
            Assert.Equal(MaintenanceFrequency.Monthly, loaded.Frequency);
            Assert.Equal(MaintenanceWeekOfMonth.Third, loaded.Monthly.WeekOfMonth);
            Assert.Equal(MaintenanceDayOfWeek.Friday, loaded.Monthly.DayOfWeek);
            Assert.Equal(MaintenanceOclock.Oclock22, loaded.Monthly.Oclock);
            Assert.Equal(CsvFormat.CommaAndSemiColon, loaded.CsvFormat);
            Assert.Equal("out", loaded.CsvSaveFolder);
        }

        [Fact]
        public void ScheduledDate_WeeklyAndMonthly_RollOverOncePast()
        {
            var service = NewService();

            // 2024-05-01 is a Wednesday.
            service.SaveSetting(Auto(MaintenanceFrequency.Weekly, default, MaintenanceDayOfWeek.Wednesday, MaintenanceOclock.Oclock3));
            // From Monday 29 April at 10:00, the next Wednesday at 3:00 is 1 May.
            Assert.Equal(new DateTime(2024, 5, 1, 3, 0, 0), service.GetScheduledDate(new DateTime(2024, 4, 29, 10, 0, 0)));
            // On the day itself, 2:00 is still before 3:00, so the date stays the same.
            Assert.Equal(new DateTime(2024, 5, 1, 3, 0, 0), service.GetScheduledDate(new DateTime(2024, 5, 1, 2, 0, 0)));
            // At 4:00 the time has passed, so the date rolls to the next Wednesday, 8 May.
            Assert.Equal(new DateTime(2024, 5, 8, 3, 0, 0), service.GetScheduledDate(new DateTime(2024, 5, 1, 4, 0, 0)));

            // First Monday: 2024-05-06; once past, the first Monday of June (2024-06-03).
            service.SaveSetting(Auto(MaintenanceFrequency.Monthly, MaintenanceWeekOfMonth.First, MaintenanceDayOfWeek.Monday, MaintenanceOclock.Oclock1));
            // From 2 May, the first Monday at 1:00 is still ahead.
            Assert.Equal(new DateTime(2024, 5, 6, 1, 0, 0), service.GetScheduledDate(new DateTime(2024, 5, 2)));
            // On 10 May that Monday has passed, so the date moves to June's first Monday.
            Assert.Equal(new DateTime(2024, 6, 3, 1, 0, 0), service.GetScheduledDate(new DateTime(2024, 5, 10)));
        }
    }

    /// <summary>
    /// Vacuum works on the program's own database beside the program, which the program start
    /// tests use too, so it runs in their collection.
    /// </summary>
    [Collection("ProgramStartTests")]
    public class MaintenanceVacuumTests
    {
        [Fact]
        public void Vacuum_CompactsIntoTmp_AndKeepsTheOldFileAsOld()
        {
            // The database, its kept copy and the vacuum work file all sit in the folder of the
            // assembly that holds MaintenanceService, under the names DataBaseContext gives.
            var dir = Path.GetDirectoryName(typeof(MaintenanceService).Assembly.Location);
            var db = Path.Combine(dir, DataBaseContext.DbName);
            var old = Path.Combine(dir, DataBaseContext.OldDbName);
            var tmp = Path.Combine(dir, DataBaseContext.VacuumDbName);
            // The database beside the program is shared with the tests of the program's start,
            // whose main window initialises its tables in the background: it is only migrated here.
            foreach (var f in new[] { old, tmp }) File.Delete(f);
            try
            {
                // Migrating ensures the tables exist without starting anything that fills them.
                using (var ctx = new DataBaseContext("Data Source=" + db))
                {
                    ctx.Database.Migrate();
                }
                var repo = new MaintenanceRepository { ConnectionString = "Data Source=" + db };
                // A new Logger is used because this class has no test base to supply one.
                var service = new MaintenanceService(repo, new Logger());
                service.Initialize();

                service.Vacuum();

                // After Vacuum the old file is kept and the work file is gone, yet the repository
                // on the same path still reads the single maintenance row.
                Assert.True(File.Exists(old));
                Assert.False(File.Exists(tmp));
                Assert.Single(repo.GetAll());
            }
            finally
            {
                // Pooled connections keep the SQLite files open. Clearing the pools lets
                // File.Delete remove them.
                SqliteConnection.ClearAllPools();
                foreach (var f in new[] { old, tmp }) File.Delete(f);
            }
        }
    }

    public class CalibrationServiceTests : TempDatabaseTestBase
    {
        [Fact]
        public void UpdateLatest_TakesTheToolOfTheLatestTighteningPerReceiverAndTool()
        {
            var day = new DateTime(2024, 5, 1, 8, 0, 0);
            // Receiver 1 tool 2 has an older "OLD" row and, an hour later, a "NEW" row with 42
            // screws. Receiver 3 tool 1 has one row.
            Add(new T_TighteningHistory { RecvNo = 1, ToolNo = 2, RecvSerial = "S0001", ToolIdentifier = "OLD", DateTime = day },
                new T_TighteningHistory { RecvNo = 1, ToolNo = 2, RecvSerial = "S0001", ToolIdentifier = "NEW", TotalScrewCount = 42, DateTime = day.AddHours(1) },
                new T_TighteningHistory { RecvNo = 3, ToolNo = 1, RecvSerial = "S0003", ToolIdentifier = "T31", DateTime = day });
            var calibRepo = new CalibrationHistoryRepository { ConnectionString = Connection };
            var service = new CalibrationService(calibRepo, new TighteningRepository { ConnectionString = Connection }, Logger);
            service.Initialize();

            service.UpdateLatest();

            var rows = calibRepo.GetAll().ToArray();
            // 80 rows are expected, far more than the two pairs in the history, so rows also exist
            // for pairs that never tightened.
            Assert.Equal(80, rows.Length);
            var r12 = rows.Single(x => x.RecvNo == 1 && x.ToolNo == 2);
            // The later row wins, so the identifier is "NEW", the tightening tool number is taken
            // from ToolNo 2, and the screw count is read back as 42.0.
            Assert.Equal(("NEW", 2, 42.0), (r12.ToolIdentifier, r12.TighteningToolNo, r12.TotalScrewCount));
            Assert.Equal("T31", rows.Single(x => x.RecvNo == 3 && x.ToolNo == 1).ToolIdentifier);
            // Only the two pairs with history get a TighteningToolNo above 0.
            Assert.Equal(2, rows.Count(x => x.TighteningToolNo > 0));
        }

        [Fact]
        public void Output_WritesOneFileOfTheCollectedTools_WithTheResourceHeaderAndTheChosenSeparator()
        {
            // Receiver 1 tool 1 was never collected (no tightening tool): it is left out.
            // Receiver 10 goes out after receiver 2 (by number, not by its text).
            Add(new T_CalibrationHistory { RecvNo = 10, ToolNo = 1, TighteningToolNo = 1, RecvSerial = "SERIAL0010", ToolIdentifier = "A101C" },
                new T_CalibrationHistory { RecvNo = 2, ToolNo = 1, TighteningToolNo = 1, RecvSerial = "SERIAL0002", ToolIdentifier = "2101A", TotalWorkTime = 12.6, CalibrationDate = "2024/05/01", MemoList = "memo" },
                new T_CalibrationHistory { RecvNo = 1, ToolNo = 3, TighteningToolNo = 3, RecvSerial = "SERIAL0001", ToolIdentifier = "1301B" },
                new T_CalibrationHistory { RecvNo = 1, ToolNo = 1 });
            // A new empty folder, so Assert.Single below finds the export alone.
            var dir = Directory.CreateTempSubdirectory().FullName;
            var service = new CalibrationService(new CalibrationHistoryRepository { ConnectionString = Connection }, new TighteningRepository { ConnectionString = Connection }, Logger);

            // As the calibration screen exports: every row (no checked ids) to the chosen file.
            service.Output(Path.Combine(dir, "calib.csv"), null, CsvFormat.CommaAndSemiColon);

            var lines = File.ReadAllLines(Assert.Single(Directory.GetFiles(dir)));
            // CommaAndSemiColon joins columns with ";". The header is built from the Resources
            // texts in the current culture.
            Assert.Equal(string.Join(";", Res.CmnCsvColRecvName, Res.CmnCsvColRecvModel, Res.CmnCsvColRecvIdentifier, Res.CmnCsvColToolNo,
                Res.CmnCsvColToolModel, Res.CmnCsvColToolIdentifier, Res.CmnCsvColComIdentifier, Res.CalibListCsvColCumulativeTime,
                Res.CalibListCsvColCumulativeHits, Res.CalibListCsvColCumulativeHitsNum, Res.CalibListCsvColCumulativeNum, Res.CalibListCsvColLatestCalib,
                Res.CalibListCsvColNextCalib, Res.CalibListCsvColUseStartDate, Res.CalibListCsvColLatestRepair, Res.CalibListCsvColMemo), lines[0]);
            // Receiver 2's TotalWorkTime of 12.6 is written as 13. The tool column is the
            // TreeNodeToolNo text followed by the number. The lines come out as receivers 1, 2 and
            // 10.
            Assert.Equal(new[]
            {
                $";;SERIAL;{Res.TreeNodeToolNo}3;;1301B;;;;;;;;;;",
                $";;SERIAL;{Res.TreeNodeToolNo}1;;2101A;;13;;;;2024/05/01;;;;memo",
                $";;SERIAL;{Res.TreeNodeToolNo}1;;A101C;;;;;;;;;;",
            }, lines.Skip(1));
        }
    }

    public class WaveDataServiceTests : TempDatabaseTestBase
    {
        [Fact]
        public void RefreshWaveData_DecodesTheStoredWave_SplitsTheAngleAndGivesRpm()
        {
            var repo = new WaveDataRepository { ConnectionString = Connection };
            // NoLoadAng is 360, the same angle that the display info passes below.
            var ttng = new T_TighteningHistory { RecvNo = 1, ToolNo = 1, RecvSerial = "S0001", NoLoadAng = 360, DateTime = DateTime.Now };
            Add(ttng);
            // Stored out of ImpCount order; WorkTime is in tenths of a second.
            var wave = new List<WaveData>
            {
                new WaveData { WorkTime = 1200, TtngAngle = 500, TtngTrq = 30, TotalImpact = 2 },
                new WaveData { WorkTime = 600, TtngAngle = 360, TtngTrq = 10, TotalImpact = 1 },
            };
            // The wave is stored in the repository's compressed form, with DataNum set to its row
            // count.
            Add(new T_WaveData { T_TighteningHistoryId = ttng.Id, DataNum = wave.Count, Data = repo.Compress(wave) });
            var service = new WaveDataService(repo, Logger);

            // The rows are found by Id. NoLoadAng and RecvName come from the display info, not
            // from the stored row.
            service.RefreshWaveData(new TtngDispInfo { Id = ttng.Id, NoLoadAng = 360, RecvName = "R1" });

            var rows = service.WaveDataList.ToArray();
            // Sorted by ImpCount, which follows TotalImpact, so the row stored second comes first.
            Assert.Equal(new[] { 1, 2 }, rows.Select(x => x.ImpCount));
            // WorkTime 600 and 1200, in tenths of a second, become 60 and 120 seconds.
            Assert.Equal(new[] { 60.0, 120.0 }, rows.Select(x => x.TtngTime));
            Assert.Equal(new[] { 360.0, 360.0 }, rows.Select(x => x.NoLoadAngle));
            // SeatedAngle is the tightening angle less the no-load angle: 360 - 360 = 0 and 500 -
            // 360 = 140.
            Assert.Equal(new[] { 0.0, 140.0 }, rows.Select(x => x.SeatedAngle));
            // One turn in one minute from the zero row is 1000; then 140° in the next minute.
            Assert.Equal(1000.0, rows[0].Rpm, 6);
            Assert.Equal(140.0 / 360 * 1000, rows[1].Rpm, 6);
            Assert.All(rows, x => Assert.Equal("R1", x.RecvName));
        }

        [Fact]
        public void Output_AddsTheWaveHeader_AndRowsInImpCountOrder_UnderTheTighteningRow_WithTheFormatsSeparatorAndDecimal()
        {
            var ttng = new T_TighteningHistory { RecvNo = 1, ToolNo = 1, RecvSerial = "SERIAL0001", ToolModel = "EYFMH1WC", OkNok = 1, ResultTrq = 12.34, DateTime = DateTime.Now };
            Add(ttng);
            var service = new WaveDataService(new WaveDataRepository { ConnectionString = Connection }, Logger);
            // Added out of ImpCount order, so the export has to sort them.
            service.WaveDataList.Add(new WaveDispInfo { ImpCount = 2, TtngTime = 1.26 });
            service.WaveDataList.Add(new WaveDispInfo { ImpCount = 1, TtngTime = 0.5 });
            var file = Path.Combine(Directory.CreateTempSubdirectory().FullName, "wave.csv");

            // As the wave data screen writes: the tightening row, then the waves into the same file.
            new TtngHistoryService(new TighteningRepository { ConnectionString = Connection }, Logger).Output(file, ttng.Id, CsvFormat.CommaAndSemiColon);
            service.Output(file, CsvFormat.CommaAndSemiColon);

            var lines = File.ReadAllLines(file);
            // Five lines: the tightening header, the tightening row, the wave header and two wave
            // rows.
            Assert.Equal(5, lines.Length);
            // Column 20 holds ResultTrq 12.34 at one decimal with a decimal comma.
            Assert.Equal("12,3", lines[1].Split(';')[20]);
            Assert.StartsWith(string.Join(";", Res.CmnCsvColRecvName, Res.CmnCsvColRecvModel), lines[2]);
            // The wave header shares the leading columns, and column 10 is the impact count.
            Assert.Equal(Res.WaveDetailCsvColImpCount, lines[2].Split(';')[10]);
            // Columns 10 and 11: ImpCount (F0) and TtngTime (F1, in the format's culture); empty strings print as "-".
            Assert.Equal(new[] { "1;0,5", "2;1,3" }, lines.Skip(3).Select(x => string.Join(";", x.Split(';').Skip(10).Take(2))));
            Assert.Equal("-", lines[3].Split(';')[0]);
        }
    }

    public class ErrorHistoryServiceTests : TempDatabaseTestBase
    {
        [Fact]
        public void Output_WritesOneFilePerDay_WithTheResourceHeaderAndTheChosenSeparator()
        {
            var day = new DateTime(2024, 5, 1, 8, 0, 0);
            // Day 1 has R1 and T12, one minute apart. Day 2 has T12b for receiver 1 tool 2 and T21
            // for receiver 2 tool 1.
            Add(new T_LogRecvErr { RecvNo = 1, RecvSerial = "SERIAL0001", EventCode = "R1", DateTime = day },
                new T_LogToolErr { RecvNo = 1, ToolNo = 2, RecvSerial = "SERIAL0001", EventCode = "T12", DateTime = day.AddMinutes(1) },
                new T_LogToolErr { RecvNo = 1, ToolNo = 2, RecvSerial = "SERIAL0001", EventCode = "T12b", DateTime = day.AddDays(1) },
                new T_LogToolErr { RecvNo = 2, ToolNo = 1, RecvSerial = "SERIAL0002", EventCode = "T21", DateTime = day.AddDays(1) });
            var dir = Directory.CreateTempSubdirectory().FullName;
            // Receiver 1 tool 2 ticked: receiver 1's own errors and that tool's; receiver 2 is left out.
            var service = new ErrorHistoryService(new ErrorHistoryRepository { ConnectionString = Connection }, Logger) { RecvTools = new[] { 12 } };

            service.Output(Path.Combine(dir, "err.csv"), null, CsvFormat.CommaAndSemiColon);

            var files = Directory.GetFiles(dir).OrderBy(x => x).ToArray();
            // Each file name is the given base name, then the day and a sequence number. Only that
            // prefix is compared.
            Assert.Equal(new[] { "err_20240501_001_", "err_20240502_001_" }, files.Select(x => Path.GetFileName(x).Substring(0, 17)));
            var header = string.Join(";", Res.CmnCsvColRecvName, Res.CmnCsvColRecvModel, Res.CmnCsvColRecvIdentifier, Res.CmnCsvColDate,
                Res.CmnCsvColTime, Res.ErrorLogCsvColObject, Res.ErrorLogCsvColErrorCode, Res.ErrorLogCsvColContent);
            Assert.All(files, f => Assert.Equal(header, File.ReadLines(f).First()));
            // Column 6 is the error code. T12 at 8:01 comes before R1 at 8:00, so rows run newest
            // first within a day.
            Assert.Equal(new[] { "T12", "R1" }, File.ReadLines(files[0]).Skip(1).Select(x => x.Split(';')[6]));
            // T21 belongs to receiver 2 and is not in the day 2 file.
            Assert.Equal(new[] { "T12b" }, File.ReadLines(files[1]).Skip(1).Select(x => x.Split(';')[6]));
        }
    }

    public class TtngHistoryServiceTests : TempDatabaseTestBase
    {
        [Fact]
        public void Output_WritesOneFilePerDay_WithTheResourceHeaderAndTheChosenSeparator()
        {
            var day = new DateTime(2024, 5, 1, 8, 0, 0);
            T_TighteningHistory Ttng(int recv, DateTime at) => new T_TighteningHistory
                { RecvNo = recv, ToolNo = 1, RecvSerial = "SERIAL0001", ToolModel = "EYFMH1WC", OkNok = 1, ResultTrq = 12.34, DateTime = at };
            // Two rows on day 1, one on day 2, and receiver 2 on day 3.
            Add(Ttng(1, day), Ttng(1, day.AddMinutes(1)), Ttng(1, day.AddDays(1)), Ttng(2, day.AddDays(2)));
            var dir = Directory.CreateTempSubdirectory().FullName;
            // Receiver 1 tool 1 ticked; receiver 2's day gives no file.
            var service = new TtngHistoryService(new TighteningRepository { ConnectionString = Connection }, Logger) { RecvTools = new[] { 11 } };

            service.Output(Path.Combine(dir, "ttng.csv"), null, CsvFormat.CommaAndSemiColon);

            var files = Directory.GetFiles(dir).OrderBy(x => x).ToArray();
            // Day 3 holds only receiver 2, so it gives no third file.
            Assert.Equal(new[] { "ttng_20240501_001_", "ttng_20240502_001_" }, files.Select(x => Path.GetFileName(x).Substring(0, 18)));
            Assert.All(files, f => Assert.StartsWith(string.Join(";", Res.CmnCsvColRecvName, Res.CmnCsvColRecvModel) + ";", File.ReadLines(f).First()));
            // Header plus two rows, then header plus one row.
            Assert.Equal(new[] { 3, 2 }, files.Select(f => File.ReadLines(f).Count()));
            // Column 20 is the result torque, F1 in the format's culture.
            Assert.Equal("12,3", File.ReadLines(files[1]).Last().Split(';')[20]);
        }
    }

    public class GraphDataServiceTests : TempDatabaseTestBase
    {
        private GraphDataService NewService(GraphKind kind)
        {
            // SetGraphKind chooses the graph before the tests call Init and Refresh.
            var service = new GraphDataService(new Prism.Events.EventAggregator(), new TighteningRepository { ConnectionString = Connection }, Logger);
            service.SetGraphKind(kind);
            return service;
        }

        private static T_TighteningHistory Ttng(int recv, int tool, DateTime at, int okNok, string toolModel = "EYFMH1WC")
            => new T_TighteningHistory { RecvNo = recv, ToolNo = tool, RecvSerial = "SERIAL0001", RecvModel = "EYFRW2", ToolModel = toolModel, OkNok = okNok, DateTime = at };

        [Fact]
        public void NokBar_RanksTheToolsOfTheReceiverByNgRateInTheSpan_AndEmptyDataThrows()
        {
            var now = DateTime.Now;
            // Receiver 1: tool 1 one NG in two (the reverse, OkNok 2, is left out), tool 2 all NG;
            // a row older than the day and receiver 2 are left out.
            Add(Ttng(1, 1, now.AddMinutes(-5), 1), Ttng(1, 1, now.AddMinutes(-4), 0), Ttng(1, 1, now.AddMinutes(-3), 2),
                Ttng(1, 2, now.AddMinutes(-2), 0), Ttng(1, 3, now.AddDays(-2), 0), Ttng(2, 1, now.AddMinutes(-1), 0));
            var service = NewService(GraphKind.NokBar);
            var graph = new GraphParameter();
            service.Init(graph);

            // A bar graph's parameters are the receiver and the span.
            service.Refresh(graph, new object[] { BarGraphRecv.Recv1, BarGraphSpan.Day });

            Assert.Equal(GraphType.BarGraph, graph.GraphType);
            // Tool 2 has one NG in one row, a rate of 1.0, and comes first. Tool 1 has one OK and
            // one NG, a rate of 0.5. The tool 3 row, two days old, is outside the span.
            Assert.Equal(new[] { (0.0, 1.0), (1.0, 0.5) }, graph.Graphs.Select(x => (x.Position, x.Value)));
            Assert.Equal($"{Res.AnlzCmpGraphRecv}1 {Res.AnlzCmpGraphTool}2", graph.Graphs[0].Label);
            // Receiver 3 has no rows, so Refresh throws with the no-data message.
            var empty = Assert.Throws<EmptyDataException>(() => service.Refresh(graph, new object[] { BarGraphRecv.Recv3, BarGraphSpan.Day }));
            Assert.Equal(Res.AnlzCmnRefreshNoData, empty.Message);
        }

        [Fact]
        public void BatJobBar_RanksTheBatchJobsByMeanWorkTime()
        {
            var now = DateTime.Now;
            // Each batch row is an OK tightening by receiver 1 tool 1 a minute ago, carrying its
            // batch number and work time.
            T_TighteningHistory Batch(int batch, double work) { var x = Ttng(1, 1, now.AddMinutes(-1), 1); x.BatchNum = batch; x.WorkTime = work; return x; }
            Add(Batch(1, 2), Batch(1, 4), Batch(2, 5));
            var service = NewService(GraphKind.BatJobBar);
            var graph = new GraphParameter();
            service.Init(graph);

            service.Refresh(graph, new object[] { BarGraphRecv.Recv1, BarGraphSpan.Hour });

            // Batch 2 averages 5 and batch 1 averages (2 + 4) / 2 = 3, highest first.
            Assert.Equal(new[] { 5.0, 3.0 }, graph.Graphs.Select(x => x.Value));
            Assert.EndsWith($"{Res.TighteningColBatchNum}2", graph.Graphs[0].Label);
        }

        [Fact]
        public void OkLine_GivesOneOkRatePerDayInTheSpan_AndAnUncoveredModelIsRefused()
        {
            // Two and one days back at 10:00, both within a week.
            var day1 = DateTime.Today.AddDays(-2).AddHours(10);
            var day2 = DateTime.Today.AddDays(-1).AddHours(10);
            // Day 1 has two OK and one NG. Day 2 has one OK. The tool 2 row carries a different
            // tool model.
            Add(Ttng(1, 1, day1, 1), Ttng(1, 1, day1.AddMinutes(1), 1), Ttng(1, 1, day1.AddMinutes(2), 0), Ttng(1, 1, day2, 1),
                Ttng(1, 2, day2, 1, toolModel: "EYADA407WA"));
            var service = NewService(GraphKind.OkLine);
            var graph = new GraphParameter();
            service.Init(graph);
            // A cancel before any refresh (the wave graph alone was drawn) has nothing to stop.
            service.Cancel();

            // A line graph's parameters are the receiver, the tool and the span.
            service.Refresh(graph, new object[] { LineGraphRecv.Recv1, LineGraphTool.Tool1, LineGraphSpan.Week });

            var line = Assert.Single(graph.Lines);
            Assert.Equal(Res.AnlzTimelineTabOkRatio, line.Label);
            // X is the day at midnight as an OLE date. Y is the day's OK rate: 2/3, then 1.0.
            Assert.Equal(new[] { (day1.Date.ToOADate(), 2.0 / 3), (day2.Date.ToOADate(), 1.0) }, line.Values.Select(p => (p.X, p.Y)));
            // The rate axis spans 15 % beyond the lowest and the highest rate.
            Assert.Equal((2.0 / 3 - 0.15, 1.0 + 0.15), (graph.LowerLimit.Y, graph.UpperLimit.Y));
            // A high-spec receiver with a customer tool has no OK-rate line.
            var notCovered = Assert.Throws<EmptyDataException>(() => service.Refresh(graph, new object[] { LineGraphRecv.Recv1, LineGraphTool.Tool2, LineGraphSpan.Week }));
            // The refused case throws the same exception type, but with its own not-covered
            // message rather than the no-data one.
            Assert.Equal(Res.AnlzTimelineRefreshNotCovered, notCovered.Message);
        }
    }

    public class TorqueCheckServiceTests : TempDatabaseTestBase
    {
        [Fact]
        public void Delete_RemovesTheCheckedRowsOnly()
        {
            var rows = new[]
            {
                new T_TorqueCheckHistory { RecvNo = 1, ToolNo = 1, SetTorque = "10" },
                new T_TorqueCheckHistory { RecvNo = 1, ToolNo = 1, SetTorque = "20" },
                new T_TorqueCheckHistory { RecvNo = 1, ToolNo = 1, SetTorque = "30" },
            };
            Add(rows);
            var repo = new TorqueCheckRepository { ConnectionString = Connection };
            var service = new TorqueCheckService(repo, Logger);

            // Checked rows are passed by Id, here the first and the third.
            service.Delete(new List<PageGridCheckedInfo> { new PageGridCheckedInfo { Id = rows[0].Id }, new PageGridCheckedInfo { Id = rows[2].Id } });

            Assert.Equal(new[] { "20" }, repo.GetAll().Select(x => x.SetTorque));
        }

        [Fact]
        public void InputRow_AddsACheckForTheOpenTool_AndAnEditedRowIsUpdated()
        {
            // The second row belongs to another receiver and tool, and must come through the edits
            // unchanged.
            Add(new T_TorqueCheckHistory { RecvNo = 1, ToolNo = 2, DateTime = new DateTime(2024, 5, 1), SetTorque = "10" },
                new T_TorqueCheckHistory { RecvNo = 3, ToolNo = 1, SetTorque = "99" });
            var repo = new TorqueCheckRepository { ConnectionString = Connection };
            // Joined as the paging grid joins it when the dialog opens receiver 1 tool 2.
            var service = new TorqueCheckService(repo, Logger) { RecvNo = 1, ToolNo = 2, LimitParPage = 10 };
            // The filter reads RecvNo and ToolNo when it runs, so it follows the service's current
            // tool.
            service.Filter = x => x.RecvNo == service.RecvNo && x.ToolNo == service.ToolNo;
            // Each input change reloads page 1, so an edited input row appears as a stored row.
            service.InputChanged = () => service.Refresh(1);
            service.Refresh(1);
            // The stored row is followed by a blank input row with Id 0.
            Assert.Equal(new[] { (1, "10"), (0, null) }, service.PageData.Select(x => (x.Id, x.TorqueSetting.Value)));

            // Setting a value on the input row inserts a new check for receiver 1 tool 2.
            service.PageData.Last().TorqueSetting.Value = "20";
            // Editing a stored row updates that row in place.
            service.PageData.First().TorqueCheck1.Value = "9.8";

            Assert.Equal(new[] { ("10", "9.8"), ("20", null) }, service.PageData.Where(x => x.Id > 0).Select(x => (x.TorqueSetting.Value, x.TorqueCheck1.Value)));
            // The new row took its receiver and tool from the service, and receiver 3's row is
            // untouched.
            Assert.Equal(new[] { (1, 2, "10", "9.8"), (1, 2, "20", null), (3, 1, "99", null) },
                repo.GetAll().OrderBy(x => x.SetTorque).Select(x => (x.RecvNo, x.ToolNo, x.SetTorque, x.TorqueCheck1)));
            // The inserted row is given a date.
            Assert.NotNull(repo.GetAll().Single(x => x.SetTorque == "20").DateTime);
        }
    }
}
