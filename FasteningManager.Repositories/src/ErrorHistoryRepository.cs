/*
 * Reads, counts, pages and deletes error-log rows from two tables, T_LogRecvErr and T_LogToolErr,
 * and presents them as one list of ToolErrorInfo. The list is sorted newest first, then by RecvNo,
 * then by ToolNo. Filters come either as a pair of EF expressions, one per table, or as raw SQL
 * fragments appended after each FROM clause. Raw-SQL paging takes two calls: SetByQueryOnRawSql
 * fills W_PagingErrorHistory in the work database with the sorted ids, then GetPageByQuery(int)
 * reads one page of those ids and loads the rows. Most methods open a new DataBaseContext from
 * ConnectionString, and all page math uses LimitParPage.
 */
#nullable enable
using FasteningManager.DataContract.Entities;
using FasteningManager.DataContract.Repositories;
using FasteningManager.DataModels.DTOs;
using FasteningManager.Resources.Properties;
using FasteningManager.Impl.Db;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace FasteningManager.Repositories
{
    using Resources = FasteningManager.Resources.Properties.Resources;

    public class ErrorHistoryRepository : IErrorHistoryRepository, IPagingRepository<ToolErrorInfo>
    {
        /// <summary>
        /// Passed to every DataBaseContext created here; GetPageByQuery(int) and the work-table
        /// setup open DataBaseContextWork without it.
        /// </summary>
        public string ConnectionString { get; set; } = string.Empty;

        /// <summary>
        /// Rows per page. It is the divisor in page counts and the multiplier in page offsets, so
        /// it must stay above zero.
        /// </summary>
        public int LimitParPage { get; set; }

        public ErrorHistoryRepository()
        {
            LimitParPage = 1;
        }

        /// <summary>
        /// Counts each table with its own query and adds the two results; the tables hold separate
        /// rows, so nothing is counted twice.
        /// </summary>
        public int GetTotalCount()
        {
            var context = new DataBaseContext(ConnectionString);
            var countRecv = context.T_LogRecvErrs.AsNoTracking().Count();
            var countTool = context.T_LogToolErrs.AsNoTracking().Count();

            return countRecv + countTool;
        }

        /// <summary>
        /// Each filter narrows only its own table; pass x =&gt; true to count a whole table.
        /// </summary>
        public int GetFilterCount(
            Expression<Func<T_LogRecvErr, bool>> filterRecv,
            Expression<Func<T_LogToolErr, bool>> filterTool)
        {
            var context = new DataBaseContext(ConnectionString);
            var countRecv = context.T_LogRecvErrs.AsNoTracking().Where(filterRecv).Count();
            var countTool = context.T_LogToolErrs.AsNoTracking().Where(filterTool).Count();

            return countRecv + countTool;
        }

        public int GetPageCount(
            Expression<Func<T_LogRecvErr, bool>> filterRecv,
            Expression<Func<T_LogToolErr, bool>> filterTool)
        {
            var context = new DataBaseContext(ConnectionString);
            var countRecv = context.T_LogRecvErrs.AsNoTracking().Where(filterRecv).Count();
            var countTool = context.T_LogToolErrs.AsNoTracking().Where(filterTool).Count();

            // Ceiling division, e.g. 25 rows at 10 per page: 25 / 10 = 2, 25 % 10 = 5 > 0 adds 1,
            // giving 3 pages; 20 rows give 2, and 0 rows give 0.
            var plus = (countRecv + countTool) % LimitParPage > 0 ? 1 : 0;
            return (countRecv + countTool) / LimitParPage + plus;
        }

        /// <summary>
        /// The page number starts at 1; paging runs in the database through
        /// GetMergedPageByQueryCore with the current LimitParPage.
        /// </summary>
        public IEnumerable<ToolErrorInfo> GetPageByQuery(
            int page,
            Expression<Func<T_LogRecvErr, bool>> recvquery,
            Expression<Func<T_LogToolErr, bool>> toolquery)
        {
            var context = new DataBaseContext(ConnectionString);
            return
                GetMergedPageByQueryCore(
                    context,
                    page,
                    LimitParPage,
                    recvquery,
                    toolquery);

        }

        /// <summary>
        /// Expects SetByQueryOnRawSql to have filled W_PagingErrorHistory. Its AUTOINCREMENT Id
        /// restarts at 1 on the newly created table and follows display order, so page p of size n
        /// is Ids n*(p-1)+1 to n*p, e.g. page 3 of 10 reads Ids 21 to 30.
        /// </summary>
        public IEnumerable<ToolErrorInfo> GetPageByQuery(int page)
        {
            var context = new DataBaseContextWork();
            var recvIds = new List<int>();
            var toolIds = new List<int>();

            using (var connection = context.Database.GetDbConnection())
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    command.CommandText = "SELECT * FROM W_PagingErrorHistory "
                    + $"WHERE Id BETWEEN {LimitParPage * (page - 1) + 1} AND {LimitParPage * page}";
                    var rs = command.ExecuteReader();
                    while (rs.Read())
                    {
                        // SELECT * returns Id, DataId, IsTool in table order, so column 1 is the
                        // source row id and column 2 flags its table, with 0 meaning T_LogRecvErr.
                        var id = Convert.ToInt32(rs[1]);
                        if (Convert.ToInt32(rs[2]) == 0)
                            recvIds.Add(id);
                        else
                            toolIds.Add(id);
                    }
                }
            }

            // The work table gives only ids; the rows are loaded from the main database, and the
            // id lookup does not keep the work-table order.
            var context2 = new DataBaseContext(ConnectionString);
            var recvResult =
                context2
                .T_LogRecvErrs
                .AsNoTracking()
                .Where(x => recvIds.Contains(x.Id))
                .AsEnumerable()
                .Select(x => Entity2Disp(x));

            var toolResult =
                context2
                .T_LogToolErrs
                .AsNoTracking()
                .Where(x => toolIds.Contains(x.Id))
                .AsEnumerable()
                .Select(x => Entity2Disp(x));

            // Re-sorts with the same keys used when the work table was filled, so the page comes
            // back in its original order; ToArray runs both queries now.
            return
                recvResult
                .Concat(toolResult)
                .OrderByDescending(x => x.Time)
                .ThenBy(x => x.RecvNo_)
                .ThenBy(x => x.ToolNo_)
                .ToArray();
        }

        /// <summary>
        /// Filters run in SQL. AsEnumerable moves mapping into memory because Entity2Disp cannot be
        /// translated. The result is lazy, sorted only by Time, and queries the database on each
        /// enumeration.
        /// </summary>
        public IEnumerable<ToolErrorInfo> GetByQuery(
            Expression<Func<T_LogRecvErr, bool>> recvquery,
            Expression<Func<T_LogToolErr, bool>> toolquery)
        {
            var context = new DataBaseContext(ConnectionString);
            var query1 =
                context
                .T_LogRecvErrs
                .AsNoTracking()
                .Where(recvquery)
                .AsEnumerable()
                .Select(x => Entity2Disp(x));

            var query2 =
                context
                .T_LogToolErrs
                .AsNoTracking()
                .Where(toolquery)
                .AsEnumerable()
                .Select(x => Entity2Disp(x));

            return query1.Concat(query2).OrderByDescending(x => x.Time);
        }

        /// <summary>
        /// Rows are loaded with tracking so RemoveRange can mark them, and a single SaveChanges
        /// deletes both sets together.
        /// </summary>
        public void DeleteByQuery(
            Expression<Func<T_LogRecvErr, bool>> recvquery,
            Expression<Func<T_LogToolErr, bool>> toolquery)
        {
            using (var bx = new DataBaseContext(ConnectionString))
            {
                var deleteRecv = bx.T_LogRecvErrs.Where(recvquery);
                bx.T_LogRecvErrs.RemoveRange(deleteRecv);

                var deleteTool = bx.T_LogToolErrs.Where(toolquery);
                bx.T_LogToolErrs.RemoveRange(deleteTool);

                bx.SaveChanges();
            }
        }

        /// <summary>
        /// Each fragment follows the table name, so it must be a whole clause such as a WHERE
        /// clause; a null or empty fragment leaves that table untouched. Both deletes share one
        /// transaction, so neither is kept unless Commit is reached.
        /// </summary>
        public void DeleteByQuery(string recvquery, string toolquery)
        {
            var context = new DataBaseContext(ConnectionString);

            using (var transaction = context.Database.BeginTransaction())
            {
                if (!string.IsNullOrEmpty(recvquery))
                    context.Database.ExecuteSqlRaw($"DELETE FROM T_LogRecvErr {recvquery}");

                if (!string.IsNullOrEmpty(toolquery))
                    context.Database.ExecuteSqlRaw($"DELETE FROM T_LogToolErr {toolquery}");

                transaction.Commit();
            }
        }

        /// <summary>
        /// Returns each calendar date that has at least one matching row in either table,
        /// ascending; e.g. rows at 10:00 and 15:00 on one day yield that date once.
        /// </summary>
        public IEnumerable<DateTime> GetCsvDateCount(
            Expression<Func<T_LogRecvErr, bool>> filterRecv,
            Expression<Func<T_LogToolErr, bool>> filterTool)
        {
            var context = new DataBaseContext(ConnectionString);

            var dateList1 =
                context.T_LogRecvErrs
                .AsNoTracking()
                .Where(filterRecv)
                .Select(x => x.DateTime.Date)
                .AsEnumerable();
            var dateList2 =
                context.T_LogToolErrs
                .AsNoTracking()
                .Where(filterTool)
                .Select(x => x.DateTime.Date)
                .AsEnumerable();

            return
                dateList1
                .Concat(dateList2)
                .Distinct()
                .OrderBy(x => x);
        }

        /// <summary>
        /// Page 1 with int.MaxValue gives Skip(0) and an unbounded Take, so every matching row
        /// comes back in display order; (page - 1) is 0, so the product cannot overflow.
        /// </summary>
        public IEnumerable<ToolErrorInfo> GetCsvPageByQuery(
            Expression<Func<T_LogRecvErr, bool>> recvquery,
            Expression<Func<T_LogToolErr, bool>> toolquery)
        {
            var context = new DataBaseContext(ConnectionString);
            return
                GetMergedPageByQueryCore(
                    context,
                    1,
                    int.MaxValue,
                    recvquery,
                    toolquery);
        }

        /// <summary>
        /// Drops and recreates the work table on each call, discarding earlier results. Returns the
        /// number of rows inserted, or 0 with the table left empty when both fragments are null or
        /// empty.
        /// </summary>
        public int SetByQueryOnRawSql(string recvquery, string toolquery)
        {
            // 作業用テーブルを作成する
            var context = new DataBaseContextWork("");
            context.Database.ExecuteSqlRaw("DROP TABLE IF EXISTS W_PagingErrorHistory");
            context.Database
                .ExecuteSqlRaw("CREATE TABLE W_PagingErrorHistory (Id INTEGER, DataId INTEGER, IsTool INTEGER, PRIMARY KEY(Id AUTOINCREMENT))");

            // 絞り込み結果を作業用テーブルに登録する
            var context2 = new DataBaseContext(ConnectionString);
            var result = 0;
            if (!string.IsNullOrEmpty(recvquery) || !string.IsNullOrEmpty(toolquery))
            {
                // Pooled connections keep what is attached to them, so the attach runs on an open
                // connection and is undone on it; it runs apart from the INSERT, since a command
                // counts the attach as changing the rows of the connection's last change.
                context2.Database.OpenConnection();
                context2.Database.ExecuteSqlRaw("ATTACH \"FasteningManagerWork.sqlite\" As WorkDb;");
                // Receiver rows get IsTool False and ToolNo 0 so both SELECTs share one shape. The
                // outer ORDER BY makes the AUTOINCREMENT Ids follow display order. If only one
                // fragment is given, the other table is inserted unfiltered.
                var sql = "INSERT INTO WorkDb.W_PagingErrorHistory(DataId, IsTool) "
                + "SELECT Id, IsTool FROM ( "
                + "  SELECT Id, DateTime, False as IsTool, RecvNo, 0 As ToolNo FROM T_LogRecvErr " + recvquery
                + "   UNION ALL "
                + "  SELECT Id, DateTime, True  as IsTool, RecvNo, ToolNo      FROM T_LogToolErr " + toolquery
                + " )" + "ORDER BY DateTime DESC, RecvNo ASC, ToolNo ASC ";

                // ExecuteSqlRaw reports the rows affected by the INSERT, which is the count this
                // method returns.
                result = context2.Database.ExecuteSqlRaw(sql);
                context2.Database.ExecuteSqlRaw("DETACH DATABASE WorkDb");
                context2.Database.CloseConnection();
            }

            return result;
        }

        // IPagingRepository<ToolErrorInfo>: a filter on ToolErrorInfo runs over the merged rows of
        // both tables; a single raw SQL filter is applied to each of the two tables.
        public int GetFilterCount(Expression<Func<ToolErrorInfo, bool>> filter)
            => GetByQuery(x => true, x => true).Count(filter.Compile());

        /// <summary>
        /// Loads and maps every row of both tables, filters them in memory, then applies the same
        /// ceiling math as ToPageCount.
        /// </summary>
        public int GetPageCount(Expression<Func<ToolErrorInfo, bool>> filter)
            => ToPageCount(GetFilterCount(filter));

        /// <summary>
        /// An empty filter leaves both subqueries counting their whole table.
        /// </summary>
        public int GetTotalCountOnRawSql() => GetFilterCountOnRawSql(string.Empty);

        /// <summary>
        /// The same fragment is appended to both subqueries, so it may only name columns the two
        /// tables share. The sum is returned as one column named Value, the shape
        /// SqlQueryRaw&lt;int&gt; reads.
        /// </summary>
        public int GetFilterCountOnRawSql(string filter)
            => new DataBaseContext(ConnectionString).Database
                .SqlQueryRaw<int>($"SELECT (SELECT count(Id) FROM T_LogRecvErr {filter}) + (SELECT count(Id) FROM T_LogToolErr {filter}) AS Value")
                .AsEnumerable().First();

        public int GetPageCountOnRawSql(string filter) => ToPageCount(GetFilterCountOnRawSql(filter));

        /// <summary>
        /// Unfiltered page through the database-side paging path.
        /// </summary>
        public IEnumerable<ToolErrorInfo> GetPage(int page) => GetPageByQuery(page, x => true, x => true);

        /// <summary>
        /// Applies one fragment to both tables.
        /// </summary>
        public int SetByQueryOnRawSql(string query) => SetByQueryOnRawSql(query, query);

        /// <summary>
        /// Loads all rows, sorted by Time only, filters them with the compiled delegate and slices
        /// the page; e.g. page 2 of 10 skips 10 and takes 10.
        /// </summary>
        public IEnumerable<ToolErrorInfo> GetPageByQuery(int page, Expression<Func<ToolErrorInfo, bool>> query)
            => GetByQuery(x => true, x => true).Where(query.Compile())
                .Skip(LimitParPage * (page - 1)).Take(LimitParPage).ToArray();

        /// <summary>
        /// Loads every matching row of both tables, then sorts and pages in memory with the same
        /// keys as the work table.
        /// </summary>
        public IEnumerable<ToolErrorInfo> GetPageByQueryOnRawSql(int page, string query)
        {
            var context = new DataBaseContext(ConnectionString);
            return
                context.T_LogRecvErrs.FromSqlRaw($"SELECT * FROM T_LogRecvErr {query}").AsNoTracking().AsEnumerable().Select(x => Entity2Disp(x))
                .Concat(context.T_LogToolErrs.FromSqlRaw($"SELECT * FROM T_LogToolErr {query}").AsNoTracking().AsEnumerable().Select(x => Entity2Disp(x)))
                .OrderByDescending(x => x.Time)
                .ThenBy(x => x.RecvNo_)
                .ThenBy(x => x.ToolNo_)
                .Skip(LimitParPage * (page - 1))
                .Take(LimitParPage)
                .ToArray();
        }

        /// <summary>
        /// Same ceiling division as GetPageCount, e.g. 0 gives 0 pages, 1 to 10 give 1, and 11
        /// gives 2 at 10 per page.
        /// </summary>
        private int ToPageCount(int count) => count / LimitParPage + (count % LimitParPage > 0 ? 1 : 0);

        /// <summary>
        /// Works in two phases. First a UNION of lightweight (Id, DateTime, IsTool) keys is sorted
        /// by DateTime and paged in the database, yielding at most limitParPage keys. Then the full
        /// rows are loaded by id and re-sorted with the RecvNo and ToolNo tie-breakers. IsTool
        /// keeps equal ids from the two tables apart in the UNION.
        /// </summary>
        private IEnumerable<ToolErrorInfo> GetMergedPageByQueryCore(
            DataBaseContext ctx,
            int page,
            int limitParPage,
            Expression<Func<T_LogRecvErr, bool>> recvquery,
            Expression<Func<T_LogToolErr, bool>> toolquery)
        {
            var query1 =
                ctx.T_LogRecvErrs
                .AsNoTracking()
                .Where(recvquery)
                .Select(x => new { x.Id, x.DateTime, IsTool = false });

            var query2 =
                query1
                .Union(
                    ctx.T_LogToolErrs
                    .AsNoTracking()
                    .Where(toolquery)
                    .Select(y => new { y.Id, y.DateTime, IsTool = true }))
                .OrderByDescending(x => x.DateTime)
                .Skip(limitParPage * (page - 1))
                .Take(limitParPage)
                .AsEnumerable();

            // Ids of the two tables overlap, so the keys are split by source and each table is
            // queried only with its own ids.
            var recvIds = query2.Where(x => !x.IsTool).Select(x => x.Id).ToArray();
            var toolIds = query2.Where(x => x.IsTool).Select(x => x.Id).ToArray();

            var recvResult =
                ctx.T_LogRecvErrs
                .AsNoTracking()
                .Where(x => recvIds.Contains(x.Id))
                .AsEnumerable()
                .Select(x => Entity2Disp(x));

            var toolResult =
                ctx.T_LogToolErrs
                .AsNoTracking()
                .Where(x => toolIds.Contains(x.Id))
                .AsEnumerable()
                .Select(x => Entity2Disp(x));

            return
                recvResult
                .Concat(toolResult)
                .OrderByDescending(x => x.Time)
                .ThenBy(x => x.RecvNo_)
                .ThenBy(x => x.ToolNo_)
                .ToArray();
        }

        /// <summary>
        /// Receiver rows get an empty ToolNo and ToolNo_ 0, so with equal time and RecvNo they sort
        /// ahead of tool rows. RecvInformation drops the last four characters of RecvSerial, e.g.
        /// "ABCD1234" becomes "ABCD"; a serial shorter than four characters makes Substring throw
        /// ArgumentOutOfRangeException.
        /// </summary>
        private ToolErrorInfo Entity2Disp(T_LogRecvErr src)
        {
            var recvDate = src.DateTime;

            var result = new ToolErrorInfo
            {
                Time = recvDate,
                DateStr = recvDate.ToString("yyyy/MM/dd"),
                TimeStr = recvDate.ToString("HH:mm:ss"),
                Object = Resources.ErrorLogCsvValRecv ?? "",
                Description = src.LogText,
                ErrorCode = src.EventCode,
                RecvInformation = src.RecvSerial.Substring(0, src.RecvSerial.Length - 4),
                RecvModel = src.RecvModel,
                RecvName = src.RecvName,
                ToolNo = "",
                RecvNo = $"{Resources.TreeNodeRecvNo}{src.RecvNo}",
                Id = src.Id,
                RecvNo_ = src.RecvNo,
                ToolNo_ = 0
            };

            return result;
        }

        /// <summary>
        /// Object and ToolNo prefix the tool number with resource text, while RecvNo_ and ToolNo_
        /// keep the raw numbers that the sorts use.
        /// </summary>
        private ToolErrorInfo Entity2Disp(T_LogToolErr src)
        {
            var recvDate = src.DateTime;

            var result = new ToolErrorInfo
            {
                Time = recvDate,
                DateStr = recvDate.ToString("yyyy/MM/dd"),
                TimeStr = recvDate.ToString("HH:mm:ss"),
                Object = $"{Resources.ErrorLogCsvValTool}{src.ToolNo}",
                Description = src.LogText,
                ErrorCode = src.EventCode,
                RecvInformation = src.RecvSerial.Substring(0, src.RecvSerial.Length - 4),
                RecvModel = src.RecvModel,
                RecvName = src.RecvName,
                ToolNo = $"{Resources.TreeNodeToolNo}{src.ToolNo}",
                RecvNo = $"{Resources.TreeNodeRecvNo}{src.RecvNo}",
                Id = src.Id,
                RecvNo_ = src.RecvNo,
                ToolNo_ = src.ToolNo
            };

            return result;
        }
    }
}
