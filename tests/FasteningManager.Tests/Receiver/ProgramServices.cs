/*
 * Builds the program's receiver-setting, collection-sequence, collection and app-setting services
 * by hand, without a container, so receiver tests run the real code against a private database.
 * The constructor migrates the file first, then creates repositories and services. It initializes
 * AppSetting, RecvSetting and Sequence only after all of them exist. Db opens a fresh context on
 * the same file for checking stored rows, and Dispose frees the pooled connections before deleting
 * the file.
 */
using System;
using System.IO;
using FasteningManager.Core.Logger;
using FasteningManager.Impl.Db;
using FasteningManager.Repositories;
using FasteningManager.Services;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Prism.Events;

namespace FasteningManager.Tests.Receiver
{
    /// <summary>
    /// The receiver-setting and collection services joined as AppRegistration joins them, over
    /// the real repositories on a migrated temporary SQLite file (each repository's and the
    /// collection's ConnectionString; the program leaves them empty for the file beside it), and
    /// set up as MainWindowViewModel.Initialize does at start.
    /// </summary>
    internal sealed class ProgramServices : IDisposable
    {
        /// <summary>
        /// A GUID-based name gives every instance its own file, so tests never see each other's
        /// rows.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sqlite");

        public string Connection { get; }
        public AppSettingService AppSetting { get; }
        public RecvSettingService RecvSetting { get; }
        public CollectSequenceManagerService Sequence { get; }
        public DataCollectService DataCollect { get; }

        public ProgramServices()
        {
            Connection = "Data Source=" + file;
            using (var ctx = new DataBaseContext(Connection))
            {
                ctx.Database.Migrate();
            }
            var logger = new Logger();
            var events = new EventAggregator();
            // recvs and seqs are each handed to several services, so all of them work through the
            // same repository objects.
            var recvs = new LocalReceiverRepository { ConnectionString = Connection };
            var seqs = new CollectSequenceRepository { ConnectionString = Connection };

            AppSetting = new AppSettingService(new AppSettingRepository { ConnectionString = Connection }, logger);
            RecvSetting = new RecvSettingService(recvs, new LiveReceiverRepository(), AppSetting, new ReceiverRegistRepository(), logger);
            Sequence = new CollectSequenceManagerService(seqs, logger);
            var ttng = new TtngCollectService(events, new TighteningRepository { ConnectionString = Connection }, seqs, recvs, AppSetting,
                new TighteningCollectRepository(), new WaveDataRepository { ConnectionString = Connection }, logger);
            var log = new LogCollectService(
                new LogRecvErrRepository { ConnectionString = Connection }, new LogRecvRepository { ConnectionString = Connection },
                new LogToolErrRepository { ConnectionString = Connection }, new LogToolRepository { ConnectionString = Connection },
                new LogStatsRecvRepository { ConnectionString = Connection }, new LogStatsToolRepository { ConnectionString = Connection },
                recvs, AppSetting, new LogCollectRepository(), seqs, events, logger);
            // The collection service also needs ConnectionString, or it would use the program's
            // database rather than this file.
            DataCollect = new DataCollectService(events, ttng, recvs, log, logger) { ConnectionString = Connection };

            AppSetting.Initialize();
            RecvSetting.Initialize();
            Sequence.Initialize();
        }

        public DataBaseContext Db() => new DataBaseContext(Connection);

        public void Dispose()
        {
            // Pooled connections would keep the file open and make the delete fail.
            SqliteConnection.ClearAllPools();
            File.Delete(file);
        }
    }
}
