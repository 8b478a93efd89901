/*
 * Reads, counts, pages and updates calibration history rows, with LimitParPage setting the rows
 * per page. The LINQ methods always add the condition TighteningToolNo > 0 and take expression
 * filters. The raw SQL methods splice a caller-supplied clause string into the SQL text and add no
 * such condition. Page numbers are 1-based, and the page queries shown order by RecvNo then
 * ToolNo, so a page count and the pages fetched with the same condition line up.
 * SetByQueryOnRawSql and the single-argument GetPageByQuery hand off to base-class work-table
 * helpers: the first supplies the ordering and the second the page size.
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
    /// 校正履歴のリポジトリです
    /// </summary>
    public class CalibrationHistoryRepository : DatabaseRepositoryBase<T_CalibrationHistory>, ICalibrationHistoryRepository
    {
        /// <summary>
        /// ページングの1ページ辺りのデータ数です
        /// </summary>
        public int LimitParPage { get; set; }

        /// <summary>
        /// コンストラクタです
        /// </summary>
        public CalibrationHistoryRepository() : base()
        {
            // Defaults to one row per page, so until a caller changes it the page count equals the
            // row count.
            LimitParPage = 1;
        }

        /// <summary>
        /// 全ての履歴のカウントを取得します
        /// </summary>
        /// <returns>履歴のカウント</returns>
        public int GetTotalCount()
        {
            using (var db = new DataBaseContext(ConnectionString))
            {
                // Counts only rows whose TighteningToolNo is positive, the same base condition
                // every LINQ query here applies.
                return db.T_CalibrationHistories.Where(x => x.TighteningToolNo > 0).Count();
            }
        }

        /// <summary>
        /// 条件に合致する履歴のカウントを取得する
        /// </summary>
        /// <param name="filter">条件</param>
        /// <returns>履歴のカウント</returns>
        public int GetFilterCount(Expression<Func<T_CalibrationHistory, bool>> filter)
        {
            using (var db = new DataBaseContext(ConnectionString))
            {
                // The caller's expression is applied after the TighteningToolNo > 0 condition, so
                // it can only narrow that set.
                return db.T_CalibrationHistories.Where(x => x.TighteningToolNo > 0).Where(filter).Count();
            }
        }

        /// <summary>
        /// 条件に合致する履歴の総ページ数を取得する
        /// </summary>
        /// <param name="filter">条件</param>
        /// <returns>総ページ数</returns>
        public int GetPageCount(Expression<Func<T_CalibrationHistory, bool>> filter)
        {
            using (var db = new DataBaseContext(ConnectionString))
            {
                var dd = db.T_CalibrationHistories.Where(x => x.TighteningToolNo > 0).Where(filter).Count();
                // Rounds up: with 25 matching rows and LimitParPage 10, 25 % 10 = 5 gives df = 1
                // and 25 / 10 = 2, so 3 pages; 20 rows give exactly 2, and no rows give 0.
                var df = dd % LimitParPage > 0 ? 1 : 0;

                return dd / LimitParPage + df;
            }
        }

        /// <summary>
        /// 全ての履歴のカウントを取得します。生SQLを利用することで、高速になります
        /// </summary>
        /// <returns>履歴のカウント</returns>
        public int GetTotalCountOnRawSql()
        {
            var resultCount = 0;

            using (var conn = new DataBaseContext(ConnectionString).Database.GetDbConnection())
            {
                // The connection taken from a newly created context has not been opened yet, so it
                // is opened before the command is created and run.
                conn.Open();

                using (var command = conn.CreateCommand())
                {
                    //カウント取得
                    command.CommandText = "SELECT count(Id) FROM T_CalibrationHistory";

                    // Unlike GetTotalCount, this SQL has no TighteningToolNo condition, so rows
                    // with a zero or negative tool number are counted too; ExecuteScalar returns
                    // the single count, which Convert.ToInt32 turns into an int.
                    resultCount = Convert.ToInt32(command.ExecuteScalar());

                }

            }

            return resultCount;
        }

        /// <summary>
        /// 条件に合致する履歴のカウントを取得する。生SQLを利用することで、高速になります
        /// </summary>
        /// <param name="filter">条件</param>
        /// <returns>履歴のカウント</returns>
        public int GetFilterCountOnRawSql(string filter)
        {
            var resultCount = 0;

            using (var conn = new DataBaseContext(ConnectionString).Database.GetDbConnection())
            {
                conn.Open();

                using (var command = conn.CreateCommand())
                {
                    //カウント取得
                    command.CommandText = "SELECT count(Id) FROM T_CalibrationHistory " + filter + " ";
                    // The filter string goes verbatim after the table name, so it must be a
                    // complete clause such as WHERE ...; the TighteningToolNo condition of the
                    // LINQ version is not added.
                    resultCount = Convert.ToInt32(command.ExecuteScalar());
                }

            }

            return resultCount;
        }

        /// <summary>
        /// 条件に合致する履歴の総ページ数を取得する。生SQLを利用することで、高速になります
        /// </summary>
        /// <param name="filter">条件</param>
        /// <returns>総ページ数</returns>
        public int GetPageCountOnRawSql(string filter)
        {
            var resultCount = 0;

            using (var conn = new DataBaseContext(ConnectionString).Database.GetDbConnection())
            {
                conn.Open();

                using (var command = conn.CreateCommand())
                {
                    //カウント取得
                    command.CommandText = "SELECT count(Id) FROM T_CalibrationHistory " + filter + " ";
                    resultCount = Convert.ToInt32(command.ExecuteScalar());
                }

            }

            // Same round-up as GetPageCount, applied to the raw count: 7 rows at LimitParPage 3
            // give 7 / 3 = 2, plus 1 for the remainder, so 3 pages.
            var df = resultCount % LimitParPage > 0 ? 1 : 0;

            return resultCount / LimitParPage + df;
        }

        /// <summary>
        /// 指定ページの該当履歴を取得する
        /// </summary>
        /// <param name="page">取得ページ</param>
        /// <returns>該当履歴</returns>
        public IEnumerable<T_CalibrationHistory> GetPage(int page)
        {
            // The context is not wrapped in using because the returned sequence is deferred; the
            // query runs on this context only when the caller enumerates it.
            var db = new DataBaseContext(ConnectionString);
            // Page is 1-based: page 3 with LimitParPage 10 skips 20 rows and takes rows 21 to 30
            // in RecvNo, ToolNo order. That fixed ordering keeps consecutive pages from
            // overlapping.
            return db.T_CalibrationHistories.Where(x => x.TighteningToolNo > 0)
                                         .OrderBy(x => x.RecvNo)
                                         .ThenBy(x => x.ToolNo)
                                         .Skip(LimitParPage * (page - 1))
                                         .Take(LimitParPage)
                                         .AsEnumerable();
        }

        /// <summary>
        /// 指定ページの指定した条件に合致する履歴を取得する
        /// </summary>
        /// <param name="page">取得ページ</param>
        /// <param name="query">設定条件</param>
        /// <returns>該当履歴</returns>
        public IEnumerable<T_CalibrationHistory> GetPageByQuery(int page, Expression<Func<T_CalibrationHistory, bool>> query)
        {
            var db = new DataBaseContext(ConnectionString);
            // Same paging as GetPage, with the caller's expression applied before ordering, so
            // Skip and Take count only matching rows.
            return db.T_CalibrationHistories.Where(x => x.TighteningToolNo > 0).Where(query)
                                         .OrderBy(x => x.RecvNo)
                                         .ThenBy(x => x.ToolNo)
                                         .Skip(LimitParPage * (page - 1))
                                         .Take(LimitParPage)
                                         .AsEnumerable();
        }

        /// <summary>
        /// 指定ページの指定した条件に合致する履歴を取得する。生SQLを利用することで、高速になります
        /// </summary>
        /// <param name="page">取得ページ</param>
        /// <param name="query">設定条件</param>
        /// <returns>該当履歴</returns>
        public IEnumerable<T_CalibrationHistory> GetPageByQueryOnRawSql(int page, string query)
        {
            var db = new DataBaseContext(ConnectionString);
            // The query string must be a full clause, such as WHERE ..., that fits between the
            // table name and ORDER BY. LIMIT and OFFSET follow GetPage's 1-based arithmetic: page
            // 2 at 50 per page gives LIMIT 50 OFFSET 50.
            var qryString = "SELECT * FROM T_CalibrationHistory " + query + " ORDER BY RecvNo ASC, ToolNo ASC "
                            + $"LIMIT {LimitParPage} "
                            + $"OFFSET {LimitParPage * (page - 1)}";
            // ToArray runs the SQL at once, so the rows are already loaded when this method
            // returns, unlike the deferred LINQ page methods.
            return db.T_CalibrationHistories.FromSqlRaw(qryString).ToArray();

        }

        /// <summary>
        /// 条件に合致する履歴を作業用テーブルに登録し、その件数を返す
        /// </summary>
        /// <param name="query">設定条件</param>
        /// <returns>該当件数</returns>
        public int SetByQueryOnRawSql(string query) => SetWorkPaging(query, "RecvNo ASC, ToolNo ASC");

        /// <summary>
        /// 作業用テーブルに登録した履歴の指定ページを取得する
        /// </summary>
        /// <param name="page">取得ページ</param>
        /// <returns>該当履歴</returns>
        public IEnumerable<T_CalibrationHistory> GetPageByQuery(int page) => GetWorkPage(page, LimitParPage);

        /// <summary>
        /// 校正履歴に含まれるレシーブ、工具が一致するビューのデータを取得して
        /// 再度校正履歴を上書きする
        /// </summary>
        /// <param name="ttngIds">対象のビューのid</param>
        public void UpdateLatest(IEnumerable<int> ttngIds)
        {
            using (var db = new DataBaseContext(ConnectionString))
            {
                // Selects the tightening histories whose Id is in ttngIds; this remains a query
                // and is evaluated again at each use below.
                var ttng = db.T_TighteningHistories.Where(x => ttngIds.Any(id => x.Id == id));
                // A calibration row is chosen only if some selected tightening row has the same
                // RecvNo and ToolNo pair.
                var update = db.T_CalibrationHistories.Where(x => ttng.Any(y => y.RecvNo == x.RecvNo && y.ToolNo == x.ToolNo));

                foreach (var item in update)
                {
                    // When several selected tightening rows share the pair, the first one returned
                    // supplies the values.
                    var src = ttng.First(x => x.RecvNo == item.RecvNo && x.ToolNo == item.ToolNo);
                    item.RecvName = src.RecvName;
                    // TighteningToolNo takes the source ToolNo, so with a positive ToolNo the row
                    // passes the TighteningToolNo > 0 filter used by the count and page methods.
                    item.TighteningToolNo = src.ToolNo;
                    item.RecvModel = src.RecvModel;
                    item.ToolModel = src.ToolModel;
                    item.RecvSerial = src.RecvSerial;
                    item.ToolIdentifier = src.ToolIdentifier;
                    item.ComIdentifier = src.ComIdentifier;
                    item.BatteryMfgDate = src.BatteryMfgDate;
                    item.TotalWorkTime = src.TotalWorkTime;
                    item.TotalImpactTime = src.TotalImpactTime;
                    item.TotalImpactScrewCount = src.TotalImpactScrewCount;
                    item.TotalScrewCount = src.TotalScrewCount;
                    item.ToolIdentifier = src.ToolIdentifier;
                }
                // The rows from update are tracked by this context, so one SaveChanges writes
                // every copied field for all of them together.
                db.SaveChanges();
            }
        }

            /// <summary>
            /// 指定IDの校正履歴の日付などを変更する
            /// </summary>
            /// <param name="id">変更対象校正履歴ID</param>
            /// <param name="latestCalibrate">最後の校正日</param>
            /// <param name="nextCariblate">次の校正日</param>
            /// <param name="useStartDate">使用開始日</param>
            /// <param name="latestRepair">最後の修理日</param>
            /// <param name="memo">備考</param>
            public void UpdateById(int id,
                   Nullable<DateTime> latestCalibrate,
                   Nullable<DateTime> nextCariblate,
                   Nullable<DateTime> useStartDate,
                   Nullable<DateTime> latestRepair,
                   string memo)
        {
            using (var db = new DataBaseContext(ConnectionString))
            {
                var src = db.T_CalibrationHistories.FirstOrDefault(x => x.Id == id);
                // Dates are stored as text in yyyy/MM/dd form; a null argument sets the column to
                // null, since default for a string is null.
                src.CalibrationDate = latestCalibrate.HasValue ? latestCalibrate.Value.ToString("yyyy/MM/dd") : default;
                src.NextCalibration = nextCariblate.HasValue ? nextCariblate.Value.ToString("yyyy/MM/dd") : default;
                src.CalibListColUseStartDate = useStartDate.HasValue ? useStartDate.Value.ToString("yyyy/MM/dd") : default;
                // The latestRepair argument is written to LastUsedDate.
                src.LastUsedDate = latestRepair.HasValue ? latestRepair.Value.ToString("yyyy/MM/dd") : default;
                // Memo replaces MemoList unconditionally, including with null.
                src.MemoList = memo;
                db.SaveChanges();
            }
        }



    }
}
