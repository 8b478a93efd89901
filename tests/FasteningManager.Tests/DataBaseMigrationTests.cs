/*
 * Migrates a new temporary SQLite file to the latest migration and checks none is left pending. It
 * then saves one default-constructed row per entity type, pointing each foreign key at the Id
 * saved for its principal, and checks that every DbSet of the context got a row.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FasteningManager.Impl.Db;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace FasteningManager.Tests
{
    public class DataBaseMigrationTests
    {
        [Fact]
        public void EmptyFileMigratesToLatestAndEveryTableTakesARow()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sqlite");
            try
            {
                using (var ctx = new DataBaseContext("Data Source=" + file))
                {
                    ctx.Database.Migrate();
                    Assert.Empty(ctx.Database.GetPendingMigrations());
                    Assert.Equal(ctx.Database.GetMigrations(), ctx.Database.GetAppliedMigrations());

                    // One default row per entity; a foreign key points at the row saved for its principal.
                    var ids = new Dictionary<Type, object>();
                    // Types with fewer foreign keys come first, so principals without keys are
                    // saved before the rows that point at them; a principal not yet saved makes
                    // the lookup throw KeyNotFoundException.
                    foreach (var et in ctx.Model.GetEntityTypes().OrderBy(e => e.GetForeignKeys().Count()))
                    {
                        var entry = ctx.Add(Activator.CreateInstance(et.ClrType));
                        foreach (var fk in et.GetForeignKeys())
                        {
                            // Only the first property of each key is set, which fits single-column
                            // foreign keys.
                            entry.Property(fk.Properties[0].Name).CurrentValue = ids[fk.PrincipalEntityType.ClrType];
                        }
                        ctx.SaveChanges();
                        // The Id is read after SaveChanges, once the database has given it a
                        // value; zero would mean it was never set.
                        ids[et.ClrType] = entry.Property("Id").CurrentValue;
                        Assert.NotEqual(0, ids[et.ClrType]);
                    }
                    Assert.Equal(ctx.GetType().GetProperties().Count(p => p.PropertyType.IsGenericType && p.PropertyType.GetGenericTypeDefinition() == typeof(DbSet<>)), ids.Count);
                }
            }
            finally
            {
                // Pooled connections keep the file open after the context is disposed; clearing
                // them lets File.Delete remove it.
                SqliteConnection.ClearAllPools();
                File.Delete(file);
            }
        }
    }
}
