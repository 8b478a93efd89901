/*
 * Gives each test instance its own SQLite file in the temp directory, migrated in the constructor;
 * tests seed rows with Add and open their own contexts on Connection.
 */
using System;
using System.IO;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using FasteningManager.Core.Logger;
using FasteningManager.Impl.Db;

namespace FasteningManager.Tests
{
    /// <summary>
    /// A migrated temporary database for each test, with the program's logger.
    /// </summary>
    public abstract class TempDatabaseTestBase : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance keeps concurrent tests from sharing one file.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sqlite");
        protected readonly string Connection;
        protected readonly ILogger Logger = new Logger();

        protected TempDatabaseTestBase()
        {
            Connection = "Data Source=" + file;
            using var ctx = new DataBaseContext(Connection);
            ctx.Database.Migrate();
        }

        public virtual void Dispose()
        {
            // Pooled connections would keep the file open, so Delete could fail without this.
            SqliteConnection.ClearAllPools();
            File.Delete(file);
        }

        protected void Add(params object[] rows)
        {
            using var ctx = new DataBaseContext(Connection);
            ctx.AddRange(rows);
            // All the given rows are saved in one SaveChanges call.
            ctx.SaveChanges();
        }
    }
}
