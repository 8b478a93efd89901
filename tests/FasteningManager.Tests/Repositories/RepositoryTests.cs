/*
 * Tests the repositories against the migrated temporary database that TempDatabaseTestBase
 * supplies: rows go in through its Add helper, then the tests read them back as pages, as filtered
 * sets or after deletes. Each repository is built on the base's Connection with a small
 * LimitParPage, so a few rows are enough to cross page boundaries. Raw SQL filters go to
 * SetByQueryOnRawSql, which returns the matched count and must run before GetPageByQuery pages
 * that set. Other repositories take a predicate on each call instead.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FasteningManager.DataContract.Entities;
using FasteningManager.Impl.Db;
using FasteningManager.Repositories;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace FasteningManager.Tests.Repositories
{
    /// <summary>
    /// The repositories on a migrated temporary database. The paging work tables live in the one
    /// work database beside the program, so these tests do not run beside each other.
    /// </summary>
    [CollectionDefinition(nameof(RepositoryTests), DisableParallelization = true)]
    public class RepositoryTestsCollection { }

    /// <summary>
    /// Joins the collection defined above, so these tests never run alongside each other.
    /// </summary>
    [Collection(nameof(RepositoryTests))]
    public class RepositoryTests : TempDatabaseTestBase
    {
        /// <summary>
        /// A fixed base time. Each row's minutes are added to it, so the expected order by date can
        /// be predicted.
        /// </summary>
        private static readonly DateTime Day = new DateTime(2024, 5, 1, 8, 0, 0);

        /// <summary>
        /// A higher minute gives a later row, which is what the ordering assertions below rely on.
        /// </summary>
        private static T_TighteningHistory Ttng(int recv, int tool, int minute)
            => new T_TighteningHistory { RecvNo = recv, ToolNo = tool, RecvSerial = "SERIAL0001", DateTime = Day.AddMinutes(minute) };

        [Fact]
        public void TighteningPaging_WithRawSqlFilterAndWithout()
        {
            // Rows 0 to 2 are receiver 1 tool 1 at minutes 0 to 2. Row 3 is receiver 1 tool 2, and
            // row 4 is receiver 2 tool 1.
            var rows = new[] { Ttng(1, 1, 0), Ttng(1, 1, 1), Ttng(1, 1, 2), Ttng(1, 2, 3), Ttng(2, 1, 4) };
            Add(rows);
            var repo = new TighteningRepository { ConnectionString = Connection, LimitParPage = 2 };

            // The filter the tightening grid builds (PageDataProxy) for receiver 1 tool 1 and receiver 2 tool 1.
            var filter = "WHERE ((DateTime >= '2024-05-01 00:00:00') AND (DateTime <= '2024-05-01 23:59:59')) AND (RecvNo * 10) + ToolNo IN (11,21) ";
            // The key RecvNo * 10 + ToolNo gives 11 for rows 0 to 2, 12 for row 3 and 21 for row
            // 4. Only row 3 falls outside (11,21), so the count is 4.
            Assert.Equal(4, repo.SetByQueryOnRawSql(filter));
            // Pages run newest first. With two per page, page 1 holds minute 4 (row 4) and minute
            // 2 (row 2), because row 3 was filtered out.
            Assert.Equal(new[] { rows[4].Id, rows[2].Id }, repo.GetPageByQuery(1).Select(x => x.Id));
            Assert.Equal(new[] { rows[1].Id, rows[0].Id }, repo.GetPageByQuery(2).Select(x => x.Id));

            // An empty filter on this repository selects all five rows. In the order 4, 3, 2, 1,
            // 0, page 3 holds only the oldest row.
            Assert.Equal(5, repo.SetByQueryOnRawSql(string.Empty));
            Assert.Equal(new[] { rows[0].Id }, repo.GetPageByQuery(3).Select(x => x.Id));
        }

        [Fact]
        public void ErrorHistory_MergesReceiverAndToolErrors_AndIsEmptyWithNoToolTicked()
        {
            // One receiver error without a tool, and tool errors for tools 2 and 3, a minute apart
            // each.
            Add(new T_LogRecvErr { RecvNo = 1, RecvSerial = "SERIAL0001", EventCode = "E001", DateTime = Day },
                new T_LogToolErr { RecvNo = 1, ToolNo = 2, RecvSerial = "SERIAL0001", EventCode = "E002", DateTime = Day.AddMinutes(1) },
                new T_LogToolErr { RecvNo = 1, ToolNo = 3, RecvSerial = "SERIAL0001", EventCode = "E003", DateTime = Day.AddMinutes(2) });
            var repo = new ErrorHistoryRepository { ConnectionString = Connection, LimitParPage = 10 };

            // The first filter selects receiver 1's own errors and the second selects the tool
            // errors whose key is 12. Tool 3's key, 13, is outside it, so two rows are counted.
            Assert.Equal(2, repo.SetByQueryOnRawSql("WHERE (RecvNo * 10) IN (10) ", "WHERE (RecvNo * 10) + ToolNo IN (12) "));
            var page = repo.GetPageByQuery(1).ToArray();
            // Both tables merge into one list, newest first. The receiver error reports ToolNo_ as
            // 0.
            Assert.Equal(new[] { "E002", "E001" }, page.Select(x => x.ErrorCode));
            Assert.Equal(new[] { 2, 0 }, page.Select(x => x.ToolNo_));

            // A second filter on the same (pooled) Connection.
            Assert.Equal(1, repo.SetByQueryOnRawSql("WHERE (RecvNo * 10) IN (10) ", "WHERE (RecvNo * 10) + ToolNo IN (00) "));
            // Unlike the tightening repository, two empty filters select nothing here rather than
            // every row.
            Assert.Equal(0, repo.SetByQueryOnRawSql(string.Empty, string.Empty));
            Assert.Empty(repo.GetPageByQuery(1));
        }

        [Fact]
        public void CalibrationPaging_LeavesOutUnusedToolsAndOrdersByReceiverAndTool()
        {
            // The receiver 1 tool 3 row has TighteningToolNo 0.
            Add(new T_CalibrationHistory { RecvNo = 2, ToolNo = 1, TighteningToolNo = 1 },
                new T_CalibrationHistory { RecvNo = 1, ToolNo = 2, TighteningToolNo = 2 },
                new T_CalibrationHistory { RecvNo = 1, ToolNo = 3, TighteningToolNo = 0 },
                new T_CalibrationHistory { RecvNo = 1, ToolNo = 1, TighteningToolNo = 1 });
            var repo = new CalibrationHistoryRepository { ConnectionString = Connection, LimitParPage = 2 };

            // The row with TighteningToolNo 0 is left out. The three rows left, at two per page,
            // make two pages.
            Assert.Equal(2, repo.GetPageCount(x => true));
            // The order is by receiver, then tool, so keys 11 and 12 fill page 1 and key 21 goes
            // to page 2.
            Assert.Equal(new[] { 11, 12 }, repo.GetPageByQuery(1, x => true).Select(x => x.RecvNo * 10 + x.ToolNo));
            Assert.Equal(new[] { 21 }, repo.GetPageByQuery(2, x => true).Select(x => x.RecvNo * 10 + x.ToolNo));
        }

        [Fact]
        public void TorqueCheckPaging_CountsTheInputRowAndOrdersByDate()
        {
            // Two rows for receiver 1 tool 1 a day apart, inserted newest first, plus one row for
            // tool 2.
            Add(new T_TorqueCheckHistory { RecvNo = 1, ToolNo = 1, DateTime = Day.AddDays(1), SetTorque = "b" },
                new T_TorqueCheckHistory { RecvNo = 1, ToolNo = 1, DateTime = Day, SetTorque = "a" },
                new T_TorqueCheckHistory { RecvNo = 1, ToolNo = 2, DateTime = Day, SetTorque = "x" });
            var repo = new TorqueCheckRepository { ConnectionString = Connection, LimitParPage = 2 };

            // Two rows plus the blank input row the service adds on the last page.
            Assert.Equal(2, repo.GetPageCount(x => x.RecvNo == 1 && x.ToolNo == 1));
            // Oldest first: "a" dated Day comes before "b" dated the day after, which is the
            // reverse of the tightening order.
            Assert.Equal(new[] { "a", "b" }, repo.GetPageByQuery(1, x => x.RecvNo == 1 && x.ToolNo == 1).Select(x => x.SetTorque));
        }

        [Fact]
        public void DeleteByIdLists_RemovesOnlyThoseRows_AndKeepsTheTighteningCount()
        {
            // No LimitParPage is set, because this test does not page.
            var repo = new TighteningRepository { ConnectionString = Connection };
            // The trigger and the counter are set up before any rows are added. TotalCount then
            // follows the three inserts and two deletes below, and the test expects 1.
            repo.CreateTrigger();
            repo.InitCounter();
            var rows = new[] { Ttng(1, 1, 0), Ttng(1, 1, 1), Ttng(1, 1, 2) };
            Add(rows);

            // The list form the services build from ticked rows.
            repo.DeleteByQuery($"WHERE Id IN ({rows[0].Id},{rows[2].Id})");
            // Only the middle row survives the Id list.
            Assert.Equal(new[] { rows[1].Id }, repo.GetAll().Select(x => x.Id));
            Assert.Equal(1, repo.TotalCount());

            var recv = new T_LogRecvErr { RecvNo = 1, RecvSerial = "SERIAL0001", DateTime = Day };
            var tool = new T_LogToolErr { RecvNo = 1, ToolNo = 1, RecvSerial = "SERIAL0001", DateTime = Day };
            Add(recv, tool);
            var errors = new ErrorHistoryRepository { ConnectionString = Connection };
            // An empty list for one table leaves that table alone.
            errors.DeleteByQuery($"WHERE Id IN ({recv.Id})", string.Empty);
            // The receiver error is gone, and the one remaining tool error reports its ToolNo_ of
            // 1.
            Assert.Equal(new[] { 1 }, errors.GetByQuery(x => true, x => true).Select(x => x.ToolNo_));
        }

        [Fact]
        public void WaveData_RoundTripsThroughCompression()
        {
            // No connection string is set, because Compress and Decompress are used here without
            // the database.
            var repo = new WaveDataRepository();
            var waves = new List<WaveData> { new WaveData { WorkTime = 0.5, TtngAngle = 12, TtngTrq = 3.25, TotalImpact = 4 } };

            var back = repo.Decompress(repo.Compress(waves)).Single();

            // 0.5, 12, 3.25 and 4 are exact binary doubles, so exact equality holds after the
            // round trip.
            Assert.Equal((0.5, 12.0, 3.25, 4), (back.WorkTime, back.TtngAngle, back.TtngTrq, back.TotalImpact));
        }
    }
}
