/*
 * A second SQLite Entity Framework Core context, configured like DataBaseContext but defaulting to
 * its own file name beside the executing assembly. It declares no DbSet properties.
 */
using FasteningManager.DataContract.Entities;
using Microsoft.EntityFrameworkCore;
using System.IO;
using System.Reflection;

namespace FasteningManager.Impl.Db
{
    public class DataBaseContextWork : DbContext
    {
        public static readonly string DbName = "FasteningManagerWork.sqlite";

        private readonly string connectionString;

        public DataBaseContextWork(string connectionString = "")
        {
            this.connectionString = connectionString;
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // As in DataBaseContext, a non-empty connection string overrides the default file,
            // while an empty or null one selects FasteningManagerWork.sqlite.
            if (!string.IsNullOrEmpty(this.connectionString))
            {
                optionsBuilder.UseSqlite(this.connectionString);
            }
            else
            {
                var executePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                optionsBuilder.UseSqlite("Data Source=" + Path.Combine(executePath, DbName));
            }
        }
    }
}
