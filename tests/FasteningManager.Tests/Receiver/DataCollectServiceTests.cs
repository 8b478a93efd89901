using System.Linq;
using System.Net;
using System.Threading.Tasks;
using FasteningManager.DataModels.DTOs;
using FasteningManager.Services.Interfaces;
using Xunit;

namespace FasteningManager.Tests.Receiver
{
    /// <summary>
    /// The timed collection (DataCollectService.TimerAsync, what MainWindowViewModel's timer runs)
    /// from the stand-in receiver registered in slot 2. Its example data file: tool 1 has
    /// tightening Nos 1-5, tool 2 Nos 1-2 (each with a waveform); event logs: receiver Nos 1-3
    /// (Information, Warning, Error), tool 1 Nos 1-2 (codes 6105, 1401); statistics logs: receiver
    /// No 1, tool 1 No 1.
    /// </summary>
    [Collection(nameof(ReceiverFixture))]
    public class DataCollectServiceTests
    {
        [Fact]
        public async Task TimedCollection_StoresResultsWavesAndLogs_AndTheNextOneAsksOnlyForNewerOnes()
        {
            using var p = new ProgramServices();
            var local = new ReceiverDetail { IpAddr = IPAddress.Loopback, UserId = (string)ReceiverFixture.Data["UserId"] };
            Assert.True(await p.RecvSetting.RegisterLocalReceiver(2, local, (string)ReceiverFixture.Data["Password"]));

            Assert.Equal(DataCollectResult.Success, await p.DataCollect.TimerAsync());
            var first = Stored(p);
            Assert.Equal(new[] { 7, 7, 2, 1, 1, 1, 1, 1 }, first.Counts);
            Assert.Equal(new[] { "2:0 0/3/1", "2:1 5/2/1", "2:2 2/0/0" }, first.Sequences);
            using (var db = p.Db())
            {
                Assert.Equal(new[] { "2:1:1", "2:1:2", "2:1:3", "2:1:4", "2:1:5", "2:2:1", "2:2:2" },
                    db.T_TighteningHistories.OrderBy(x => x.Id).AsEnumerable().Select(x => $"{x.RecvNo}:{x.ToolNo}:{x.SeqNo}"));
            }

            Assert.Equal(DataCollectResult.Success, await p.DataCollect.TimerAsync());
            var second = Stored(p);
            Assert.Equal(first.Counts, second.Counts);
            Assert.Equal(first.Sequences, second.Sequences);
        }

        /// <summary>
        /// Row counts of the eight tables the collection writes, and the non-zero sequence rows
        /// ("RecvNo:ToolNo TtngSeqNo/LogSeqNo/LogStatsSeqNo").
        /// </summary>
        private static (int[] Counts, string[] Sequences) Stored(ProgramServices p)
        {
            using var db = p.Db();
            var counts = new[]
            {
                db.T_TighteningHistories.Count(), db.T_WaveDatas.Count(), db.T_LogRecvs.Count(), db.T_LogRecvErrs.Count(),
                db.T_LogTools.Count(), db.T_LogToolErrs.Count(), db.T_LogStatsRecvs.Count(), db.T_LogStatsTools.Count(),
            };
            var seqs = db.T_CollectSequences.Where(x => x.TtngSeqNo != 0 || x.LogSeqNo != 0 || x.LogStatsSeqNo != 0)
                .OrderBy(x => x.RecvNo).ThenBy(x => x.ToolNo).AsEnumerable()
                .Select(x => $"{x.RecvNo}:{x.ToolNo} {x.TtngSeqNo}/{x.LogSeqNo}/{x.LogStatsSeqNo}").ToArray();
            return (counts, seqs);
        }
    }
}
