/*
 * An Entity Framework Core context over a SQLite database that exposes the application's entity
 * tables as DbSet properties. The connection is chosen in OnConfiguring. A non-empty connection
 * string from the caller is used as given. Otherwise it falls back to a file named by DbName,
 * placed in the directory that holds the executing assembly.
 */
using FasteningManager.DataContract.Entities;
using Microsoft.EntityFrameworkCore;
using System.IO;
using System.Reflection;

namespace FasteningManager.Impl.Db
{
    public class DataBaseContext : DbContext
    {
        public static readonly string DbName = "FasteningManager.sqlite";

        public static readonly string OldDbName = "FasteningManager_old.sqlite";

        public static readonly string VacuumDbName = "FasteningManager_tmp.sqlite";

        private readonly string connectionString;

        /// <summary>
        /// The default of "" makes the parameterless constructor use the file beside the assembly;
        /// passing null does the same, because OnConfiguring checks IsNullOrEmpty.
        /// </summary>
        public DataBaseContext(string connectionString = "")
        {
            this.connectionString = connectionString;
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // A non-empty value is passed through unchanged, so it must be a full SQLite
            // connection string such as "Data Source=/data/x.sqlite", not a bare path.
            if (!string.IsNullOrEmpty(this.connectionString))
            {
                optionsBuilder.UseSqlite(this.connectionString);
            }
            else
            {
                // The assembly's location is used, not the working directory; an assembly at
                // /opt/app/Impl.Db.dll yields "Data Source=/opt/app/FasteningManager.sqlite".
                var executePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                optionsBuilder.UseSqlite("Data Source=" + Path.Combine(executePath, DbName));
            }
        }
        /// <summary>
        /// EF Core maps each DbSet property to one table for its entity type and initializes these
        /// properties when the context is constructed.
        /// </summary>
        public DbSet<T_AppSetting> T_AppSettings { set; get; }

        public DbSet<T_RecvSetting> T_RecvSettings { set; get; }

        public DbSet<T_TighteningHistory> T_TighteningHistories { set; get; }

        public DbSet<T_TighteningHistoryCount> T_TighteningHistoryCounts { set; get; }

        public DbSet<T_LogRecvErr> T_LogRecvErrs { set; get; }

        public DbSet<T_LogToolErr> T_LogToolErrs { set; get; }

        public DbSet<T_CalibrationHistory> T_CalibrationHistories { set; get; }

        public DbSet<T_TorqueCheckHistory> T_TorqueCheckHistories { set; get; }

        public DbSet<T_LogRecv> T_LogRecvs { set; get; }

        public DbSet<T_LogTool> T_LogTools { set; get; }

        public DbSet<T_LogStatsRecv> T_LogStatsRecvs { set; get; }

        public DbSet<T_LogStatsTool> T_LogStatsTools { set; get; }

        public DbSet<T_CollectSequence> T_CollectSequences { set; get; }

        public DbSet<T_PagingTtngHistory> T_PagingTtngHistories { set; get; }

        public DbSet<T_PagingErrorHistory> T_PagingErrorHistories { set; get; }

        public DbSet<T_WaveData> T_WaveDatas { get; set; }

        public DbSet<T_WaveDataCount> T_WaveDataCounts { get; set; }

        public DbSet<T_MaintenanceSetting> T_MaintenanceSettings { get; set; }

        public DbSet<T_MaintenanceHistory> T_MaintenanceHistorys { get; set; }
    }
}
