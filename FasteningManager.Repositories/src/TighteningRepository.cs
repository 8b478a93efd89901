/*
 * Reads and counts tightening history for paged grids, graphs and CSV export, newest first. Each
 * query runs either through LINQ on a fresh untracked context or through raw SQL with the filter
 * text pasted in as a clause. Pages start at 1, and LimitParPage sets their size. AggregateNok
 * leaves out rows with OkNok 2: 3 rows with OkNok 0 among 10 judged rows give 0.3. A counter table
 * kept up by two triggers gives TotalCount without scanning the history.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

using FasteningManager.DataContract.Entities;
using FasteningManager.DataContract.Repositories;
using FasteningManager.Impl.Db;

namespace FasteningManager.Repositories
{
    /// <summary>
    /// 締付履歴のリポジトリです（新しい順に表示）
    /// </summary>
    public class TighteningRepository : DatabaseRepositoryBase<T_TighteningHistory>, ITighteningRepository
    {
        /// <summary>
        /// This is the Sort order written as SQL for the raw and work-table paths. Change both
        /// together, or raw pages and LINQ pages will disagree.
        /// </summary>
        private const string Order = "DateTime DESC, RecvNo ASC, ToolNo ASC";

        /// <summary>
        /// Must stay above zero, because ToPageCount divides by it and a zero would throw.
        /// </summary>
        public int LimitParPage { get; set; }

        public TighteningRepository() : base()
        {
            LimitParPage = 1;
        }

        /// <summary>
        /// Each call opens its own context, and AsNoTracking keeps returned rows detached, so edits
        /// to them are not saved through it.
        /// </summary>
        private IQueryable<T_TighteningHistory> Histories() => new DataBaseContext(ConnectionString).T_TighteningHistories.AsNoTracking();

        /// <summary>
        /// Rows with equal timestamps fall back to receiver number and then tool number, so page
        /// boundaries stay stable.
        /// </summary>
        private static IQueryable<T_TighteningHistory> Sort(IQueryable<T_TighteningHistory> src)
            => src.OrderByDescending(x => x.DateTime).ThenBy(x => x.RecvNo).ThenBy(x => x.ToolNo);

        /// <summary>
        /// Rounds up: 25 rows at 10 per page give 2 + 1 = 3 pages, 20 rows give 2, and 0 rows give
        /// 0.
        /// </summary>
        private int ToPageCount(int count) => count / LimitParPage + (count % LimitParPage > 0 ? 1 : 0);

        /// <summary>
        /// The filter follows the table name, so it must be a whole clause such as WHERE or be
        /// empty. The column is aliased Value because EF Core maps a scalar SqlQueryRaw result from
        /// a column of that name.
        /// </summary>
        private int CountOnRawSql(string filter) => new DataBaseContext(ConnectionString).Database
            .SqlQueryRaw<int>($"SELECT count(Id) AS Value FROM T_TighteningHistory {filter}").AsEnumerable().First();

        public int GetTotalCount() => Histories().Count();

        public int GetFilterCount(Expression<Func<T_TighteningHistory, bool>> filter) => Histories().Where(filter).Count();

        public int GetPageCount(Expression<Func<T_TighteningHistory, bool>> filter) => ToPageCount(GetFilterCount(filter));

        public int GetTotalCountOnRawSql() => CountOnRawSql(string.Empty);

        public int GetFilterCountOnRawSql(string filter) => CountOnRawSql(filter);

        public int GetPageCountOnRawSql(string filter) => ToPageCount(CountOnRawSql(filter));

        public IEnumerable<T_TighteningHistory> GetPage(int page) => GetPageByQuery(page, x => true);

        /// <summary>
        /// 条件（WHERE句、空なら全件）に合致する履歴を作業用テーブルに登録し、その件数を返す
        /// </summary>
        public int SetByQueryOnRawSql(string query) => SetWorkPaging(query, Order);

        /// <summary>
        /// Page 1 skips nothing; page 3 at 50 per page skips 100 rows and takes up to 50.
        /// </summary>
        public IEnumerable<T_TighteningHistory> GetPageByQuery(int page, Expression<Func<T_TighteningHistory, bool>> query)
            => Sort(Histories().Where(query)).Skip(LimitParPage * (page - 1)).Take(LimitParPage).ToArray();

        /// <summary>
        /// SetByQueryOnRawSql で登録した履歴の指定ページを取得する
        /// </summary>
        public IEnumerable<T_TighteningHistory> GetPageByQuery(int page) => GetWorkPage(page, LimitParPage);

        /// <summary>
        /// The query text sits before ORDER BY, so only a WHERE clause or nothing fits. The doubled
        /// braces leave {0} and {1} as placeholders, so the limit and offset go in as parameters.
        /// </summary>
        public IEnumerable<T_TighteningHistory> GetPageByQueryOnRawSql(int page, string query)
            => new DataBaseContext(ConnectionString).T_TighteningHistories
                .FromSqlRaw($"SELECT * FROM T_TighteningHistory {query} ORDER BY {Order} LIMIT {{0}} OFFSET {{1}}", LimitParPage, LimitParPage * (page - 1))
                .AsNoTracking().ToArray();

        /// <summary>
        /// The row with the newest DateTime for that receiver and tool decides. The result is null
        /// when GetMaxElement returns null.
        /// </summary>
        public string GetLatestComIdentifier(int recvNo, int toolNo)
            => GetMaxElement(x => x.DateTime, x => x.RecvNo == recvNo && x.ToolNo == toolNo)?.ComIdentifier;

        /// <summary>
        /// 工具毎のNG率（NG件数 / 判定のある件数）
        /// </summary>
        public IEnumerable<(int, int, double)> AggregateNok(int recv, DateTime latest)
            => Histories().Where(x => x.RecvNo == recv && x.DateTime >= latest && x.OkNok != 2)
                .GroupBy(x => x.ToolNo)
                .Select(x => new { ToolNo = x.Key, Nok = x.Count(y => y.OkNok == 0), All = x.Count() })
                .AsEnumerable()
                .Select(x => (recv, x.ToolNo, (double)x.Nok / x.All));

        /// <summary>
        /// 工具毎の逆転件数
        /// </summary>
        public IEnumerable<(int, int, double)> AggregateRev(int recv, DateTime latest)
            => Histories().Where(x => x.RecvNo == recv && x.DateTime >= latest && x.FwdRev == 2)
                .GroupBy(x => x.ToolNo)
                .Select(x => new { ToolNo = x.Key, Count = x.Count() })
                .AsEnumerable()
                .Select(x => (recv, x.ToolNo, (double)x.Count));

        /// <summary>
        /// Oldest first, unlike the paging order; latest is an inclusive lower bound on DateTime.
        /// </summary>
        public IEnumerable<T_TighteningHistory> GetTimelineData(int recvNo, int toolNo, DateTime latest)
            => Histories().Where(x => x.RecvNo == recvNo && x.ToolNo == toolNo && x.DateTime >= latest)
                .OrderBy(x => x.DateTime).ToArray();

        /// <summary>
        /// Same timeline without rows whose FwdRev is 2, the rows AggregateRev counts.
        /// </summary>
        public IEnumerable<T_TighteningHistory> GetTimelineDataNotReverse(int recvNo, int toolNo, DateTime latest)
            => Histories().Where(x => x.RecvNo == recvNo && x.ToolNo == toolNo && x.DateTime >= latest && x.FwdRev != 2)
                .OrderBy(x => x.DateTime).ToArray();

        /// <summary>
        /// 履歴のある受信機と工具（RecvNo * 10 + ToolNo）
        /// </summary>
        public IEnumerable<int> GetReceiversTools()
            => Histories().Select(x => x.RecvNo * 10 + x.ToolNo).Distinct().OrderBy(x => x).ToArray();

        /// <summary>
        /// Raw SQL form of GetReceiversTools: DISTINCT runs in the database and the sort runs on
        /// the client. RecvNo 3 with ToolNo 2 gives 32, a key that stays unambiguous only while
        /// ToolNo is 0 to 9.
        /// </summary>
        public IEnumerable<int> GetReceiversToolsOnRawSql()
            => new DataBaseContext(ConnectionString).Database
                .SqlQueryRaw<int>("SELECT DISTINCT RecvNo * 10 + ToolNo AS Value FROM T_TighteningHistory").AsEnumerable().OrderBy(x => x).ToArray();

        /// <summary>
        /// Returns the distinct calendar dates of the filtered rows in ascending order, sorted
        /// after the query returns.
        /// </summary>
        public IEnumerable<DateTime> GetCsvDateCount(Expression<Func<T_TighteningHistory, bool>> filter)
            => Histories().Where(filter).Select(x => x.DateTime.Date).Distinct().AsEnumerable().OrderBy(x => x).ToArray();

        /// <summary>
        /// AsEnumerable keeps this deferred: the query runs in Sort order only when the result is
        /// enumerated, and it runs again on each enumeration.
        /// </summary>
        public IEnumerable<T_TighteningHistory> GetCsvPageByQuery(Expression<Func<T_TighteningHistory, bool>> query)
            => Sort(Histories().Where(query)).AsEnumerable();

        /// <summary>
        /// 登録・削除に合わせて T_TighteningHistoryCount を増減するトリガーを作成する
        /// </summary>
        public void CreateTrigger()
        {
            using var db = new DataBaseContext(ConnectionString);
            // IF NOT EXISTS lets this run repeatedly without error. Each inserted row adds one to
            // every row of the counter table, which InitCounter creates as a single row.
            db.Database.ExecuteSqlRaw("CREATE TRIGGER IF NOT EXISTS InsertTtngTrigger AFTER INSERT ON T_TighteningHistory FOR EACH ROW BEGIN "
                + " UPDATE T_TighteningHistoryCount SET Count = Count + 1; END; ");
            db.Database.ExecuteSqlRaw("CREATE TRIGGER IF NOT EXISTS DeleteTtngTrigger AFTER DELETE ON T_TighteningHistory FOR EACH ROW BEGIN "
                + " UPDATE T_TighteningHistoryCount SET Count = Count - 1; END; ");
        }

        /// <summary>
        /// カウンタが無ければ現在の件数で作成する
        /// </summary>
        public void InitCounter()
        {
            using var db = new DataBaseContext(ConnectionString);
            // Only seeds the counter when no row exists, so repeated calls neither reset it nor
            // duplicate it.
            if (!db.T_TighteningHistoryCounts.Any())
            {
                db.T_TighteningHistoryCounts.Add(new T_TighteningHistoryCount { Count = db.T_TighteningHistories.Count() });
                db.SaveChanges();
            }
        }

        public int TotalCount()
        {
            using var db = new DataBaseContext(ConnectionString);
            // Zero until InitCounter has created the counter row.
            return db.T_TighteningHistoryCounts.AsNoTracking().FirstOrDefault()?.Count ?? 0;
        }

        public T_TighteningHistory GetOldest() => GetMinElement(x => x.DateTime, x => true);

        /// <summary>
        /// 新しい順で pos 件目（0から）の履歴
        /// </summary>
        public T_TighteningHistory GetByPosDate(int pos)
            => Histories().OrderByDescending(x => x.DateTime).ThenByDescending(x => x.Id).Skip(pos).FirstOrDefault();
    }
}
