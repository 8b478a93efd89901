/*
 * Generic Entity Framework Core repository over a SQLite database for entities with an integer Id.
 * Each call builds a fresh DataBaseContext from ConnectionString, so no tracked state is kept
 * between calls. Writes save and dispose their own context, and reads return untracked entities.
 * Besides CRUD it runs SQLite maintenance (VACUUM INTO, WAL journal mode) and offers two-step
 * paging to derived classes: SetWorkPaging stores the ordered matching Ids in a work database, and
 * GetWorkPage must be called after it to read pages back.
 */
using FasteningManager.Core;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataContract.Repositories;
using FasteningManager.Impl.Db;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace FasteningManager.Repositories
{

    public class DatabaseRepositoryBase<T> : IRepository<T> where T : T_EntityBase, new()
    {
        public string ConnectionString { get; set; } = string.Empty;

        public virtual void Add(T item)
        {
            using var ctx = new DataBaseContext(ConnectionString);
            ctx.Set<T>().Add(item);
            ctx.SaveChanges();
        }

        public virtual void AddRange(IEnumerable<T> items)
        {
            using var ctx = new DataBaseContext(ConnectionString);
            // AddRange marks every entity Added directly, so automatic change scanning before
            // SaveChanges is skipped.
            ctx.ChangeTracker.AutoDetectChangesEnabled = false;
            ctx.Set<T>().AddRange(items);
            ctx.SaveChanges();
        }

        public virtual void Delete(T item)
        {
            using var ctx = new DataBaseContext(ConnectionString);
            // Remove attaches the detached item and marks it Deleted, so the row is matched by its
            // key alone.
            ctx.Set<T>().Remove(item);
            ctx.SaveChanges();
        }

        public virtual void DeleteRange(IEnumerable<T> items)
        {
            using var ctx = new DataBaseContext(ConnectionString);
            ctx.ChangeTracker.AutoDetectChangesEnabled = false;
            ctx.Set<T>().RemoveRange(items);
            ctx.SaveChanges();
        }

        public virtual void DeleteByQuery(Expression<Func<T, bool>> query)
        {
            using var ctx = new DataBaseContext(ConnectionString);
            ctx.ChangeTracker.AutoDetectChangesEnabled = false;
            // The matching rows are loaded into this context first and deleted by SaveChanges, so
            // the predicate must be translatable to SQL.
            var items = ctx.Set<T>().Where(query);
            ctx.Set<T>().RemoveRange(items);
            ctx.SaveChanges();
        }

        public virtual void DeleteByQuery(string query)
        {
            using var ctx = new DataBaseContext(ConnectionString);
            T item = new();
            // The text is appended after the table name, so it must be empty or begin with a
            // clause such as WHERE; an empty text deletes every row.
            ctx.Database.ExecuteSqlRaw($"DELETE FROM {item.ToTypeName()} {query}");
            ctx.SaveChanges();
        }

        public virtual void DeleteByQueryWithRelation<TProperty>(Expression<Func<T, TProperty>> property, Expression<Func<T, bool>> query)
        {
            using var ctx = new DataBaseContext(ConnectionString);
            // Include loads the related entities into the context, so they are tracked when their
            // parents are removed.
            var items = ctx.Set<T>().Include(property).Where(query);
            ctx.Set<T>().RemoveRange(items);
            ctx.SaveChanges();
        }

        public virtual IEnumerable<T> GetAll() => new DataBaseContext(ConnectionString).Set<T>().AsNoTracking().AsEnumerable();

        public virtual IEnumerable<T> GetByQuery(Expression<Func<T, bool>> query) => new DataBaseContext(ConnectionString).Set<T>().AsNoTracking().Where(query).AsEnumerable();

        public virtual T GetOne(int id) => new DataBaseContext(ConnectionString).Set<T>().AsNoTracking()
            .FirstOrDefault(x => x.Id == id);

        public virtual T GetOneWithRelation<TProperty>(int id, Expression<Func<T, TProperty>> property)
            => new DataBaseContext(ConnectionString).Set<T>().AsNoTracking().Include(property)
                .FirstOrDefault(x => x.Id == id);

        /// <summary>
        /// The Id tiebreak makes the result deterministic: among equal maxima the lowest Id wins.
        /// Returns null when the filter matches nothing.
        /// </summary>
        public virtual T GetMaxElement<TProperty>(Expression<Func<T, TProperty>> property, Expression<Func<T, bool>> filter) => new DataBaseContext(ConnectionString).Set<T>().AsNoTracking()
            .Where(filter)
            .OrderByDescending(property)
            .ThenBy(x => x.Id)
            .FirstOrDefault();

        public virtual T GetMinElement<TProperty>(Expression<Func<T, TProperty>> property, Expression<Func<T, bool>> filter) => new DataBaseContext(ConnectionString).Set<T>().AsNoTracking()
            .Where(filter)
            .OrderBy(property)
            .ThenBy(x => x.Id)
            .FirstOrDefault();

        public virtual void Update(T item)
        {
            using var ctx = new DataBaseContext(ConnectionString);
            // First throws if no row has this Id. SaveChanges writes whatever differs on the
            // tracked row after CopyEntity.
            var data = ctx.Set<T>().First(x => x.Id == item.Id);
            item.CopyEntity(data);
            ctx.SaveChanges();
        }

        public virtual int Count() => new DataBaseContext(ConnectionString).Set<T>().AsNoTracking().Count();

        public int Vacuum(DbContext ctx)
        {
            try
            {
                string assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // VACUUM INTO writes a compacted copy of the database beside the executing
                // assembly; the path is passed as a parameter. Any exception yields -1.
                return ctx.Database.ExecuteSqlRaw("VACUUM INTO {0};", Path.Combine(assemblyPath, DataBaseContext.VacuumDbName));
            }
            catch
            {
                return -1;
            }
        }

        public void ChangeJournalMode()
        {
            using var ctx = new DataBaseContext(ConnectionString);
            // In SQLite the WAL journal mode persists in the database file, so one call affects
            // later connections too.
            ctx.Database.ExecuteSqlRaw($"PRAGMA journal_mode = WAL;");
        }

        /// <summary>
        /// Raw SQL paging through a work table (as ErrorHistoryRepository does): the Ids that
        /// match query, in the given order, are numbered into W_Paging{entity} of the work
        /// database; GetWorkPage reads one page of them back. Returns the number of matches.
        /// </summary>
        protected int SetWorkPaging(string query, string order)
        {
            var table = new T().ToTypeName();
            // Substring(2) drops the first two characters of the table name, so a name such as
            // T_Foo gives W_PagingFoo.
            var work = "W_Paging" + table.Substring(2);
            using var workCtx = new DataBaseContextWork();
            workCtx.Database.ExecuteSqlRaw($"DROP TABLE IF EXISTS {work}");
            // Recreating the table restarts AUTOINCREMENT at 1, so each stored Id equals the row's
            // 1-based position in the requested order.
            workCtx.Database.ExecuteSqlRaw($"CREATE TABLE {work} (Id INTEGER, DataId INTEGER, PRIMARY KEY(Id AUTOINCREMENT))");

            using var ctx = new DataBaseContext(ConnectionString);
            // Keeping the connection open makes ATTACH, INSERT and DETACH run on the same
            // connection; otherwise EF could reopen it between commands and lose the attachment.
            ctx.Database.OpenConnection();
            ctx.Database.ExecuteSqlRaw("ATTACH DATABASE {0} AS WorkDb", workCtx.Database.GetDbConnection().DataSource);
            try
            {
                // The rows-affected count of the INSERT is the number of matches.
                return ctx.Database.ExecuteSqlRaw($"INSERT INTO WorkDb.{work}(DataId) SELECT Id FROM {table} {query} ORDER BY {order}");
            }
            finally
            {
                // Pooled connections keep what is attached to them.
                ctx.Database.ExecuteSqlRaw("DETACH DATABASE WorkDb");
            }
        }

        /// <summary>
        /// One page (1-based) of the rows stored by SetWorkPaging, in their stored order.
        /// </summary>
        protected IEnumerable<T> GetWorkPage(int page, int limitParPage)
        {
            var work = "W_Paging" + new T().ToTypeName().Substring(2);
            using var workCtx = new DataBaseContextWork();
            var ids = workCtx.Database
                .SqlQueryRaw<int>($"SELECT DataId AS Value FROM {work} WHERE Id BETWEEN {{0}} AND {{1}} ORDER BY Id", limitParPage * (page - 1) + 1, limitParPage * page)
                .ToList();

            using var ctx = new DataBaseContext(ConnectionString);
            // The IN query returns rows in no fixed order, so they are re-sorted by their position
            // in ids. ToArray materializes them before ctx is disposed. Rows deleted since paging
            // simply drop out of the page.
            return ctx.Set<T>().AsNoTracking().Where(x => ids.Contains(x.Id)).AsEnumerable()
                .OrderBy(x => ids.IndexOf(x.Id)).ToArray();
        }
    }
}
