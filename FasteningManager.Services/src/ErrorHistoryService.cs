/*
 * Serves paged lists, CSV export and deletion of error history records kept in two tables:
 * controller errors (T_LogRecvErr) and tool errors (T_LogToolErr). A single repository sits behind
 * all of it. Change passes the raw SQL filter strings to the repository and caches the count it
 * returns, which TotalPage then uses. Refresh reloads PageData for one page. Output splits the
 * export by day, handles up to four days in parallel, and writes each day's rows to one or more
 * CSV files. Delete removes either the checked rows or everything matching the raw SQL filters.
 */
using FasteningManager.Core.Converters;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataContract.Repositories;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Linq.Expressions;

namespace FasteningManager.Services
{
    /// <summary>
    /// 工具异常履历サービスクラス
    /// </summary>
    public class ErrorHistoryService : ServiceBase, IErrorHistoryService, IPagingDataService<ToolErrorInfo>
    {
        /// <summary>
        /// エラー履歴リポジトリー
        /// </summary>
        private readonly IErrorHistoryRepository errHisRepository;

        #region IPagingDataService

        /// <summary>
        /// ページャーに紐づけるデータ
        /// </summary>
        public ObservableCollection<ToolErrorInfo> PageData { get; private set; }

        /// <summary>
        /// ページあたりの取得件数
        /// </summary>
        public int LimitParPage 
        {
            // Page size is stored on the repository itself, and this property only forwards to it
            // in both directions.
            get => errHisRepository.LimitParPage;
            set => errHisRepository.LimitParPage = value;
        }

        /// <summary>
        /// フィルター任意の総件数
        /// </summary>
        public int TotalCount => errHisRepository.GetTotalCount();

        /// <summary>
        /// 任意フィルターの総件数
        /// </summary>
        public int FilterCount { get; private set; }

        /// <summary>
        /// ページ数
        /// </summary>
        public int TotalPage
        {
            get
            {
                // Rounds up partial pages: FilterCount 101 with LimitParPage 50 gives 2 full pages
                // plus 1 for the remainder, so 3. FilterCount only changes in Change, so this
                // reflects the last Change call.
                int remainder = FilterCount % LimitParPage > 0 ? 1 : 0;
                return (FilterCount / LimitParPage) + remainder;
            }
        }

        #endregion

        /// <summary>
        /// 手動運転フィルター
        /// </summary>
        public Expression<Func<T_LogRecvErr, bool>> FilterRecv { get; set; }

        /// <summary>
        /// ナットランナー使用フィルター
        /// </summary>
        public Expression<Func<T_LogToolErr,bool>> FilterTool { get; set; }

        /// <summary>
        /// 手動運転SQLフィルター
        /// </summary>
        public string RawSqlFilterRecv { get; set; }

        /// <summary>
        /// ナットランナー使用SQLフィルター
        /// </summary>
        public string RawSqlFilterTool { get; set; }

        /// <summary>
        /// CSV出力時に使用するコントローラー番号もしくはコントローラーIDリスト
        /// </summary>
        public IEnumerable<int> RecvTools { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="errRepository">エラー履歴リポジトリーインスタンス</param>
        /// <param name="logger">ロガーインスタンス</param>
        public ErrorHistoryService(IErrorHistoryRepository errRepository, ILogger logger)
            : base(logger)
        {
            this.errHisRepository = errRepository;
            PageData = new ObservableCollection<ToolErrorInfo>();
            // Match-all defaults, used by Output when no rows are checked, until a caller assigns
            // narrower expressions.
            FilterRecv = x => true;
            FilterTool = x => true;
            RawSqlFilterRecv = string.Empty;
            RawSqlFilterTool = string.Empty;
        }
        /// <summary>
        /// フィルター変更
        /// </summary>
        public void Change()
        {
            // The repository applies both raw SQL filters and returns the matching count. It is
            // cached here because TotalPage reads FilterCount on every access.
            FilterCount = errHisRepository.SetByQueryOnRawSql(RawSqlFilterRecv, RawSqlFilterTool);
        }

        /// <summary>
        /// ページ更新
        /// </summary>
        /// <param name="page">指定のページ</param>
        public void Refresh(int page)
        {
            // Only the page number is passed, so any filtering comes from the state the repository
            // already holds, such as what Change set.
            var res = errHisRepository.GetPageByQuery(page);

            #region PageData更新

            // The collection is cleared and refilled rather than replaced; the setter is private
            // and this instance is the only one ever assigned, so anything bound to PageData keeps
            // receiving updates.
            PageData.Clear();
            PageData.AddRange(res.ToArray());

            #endregion
        }

        /// <summary>
        /// CSV出力
        /// </summary>
        /// <param name="file">出力するファイル</param>
        /// <param name="checkedIdList">チェック行のID</param>
        /// <param name="format">出力フォーマット指定</param>
        public void Output(string file, List<PageGridCheckedInfo> checkedIdList, CsvFormat format = CsvFormat.PerioudAndComma)
        {
            string fileDir = Path.GetDirectoryName(file);
            string fileName = Path.GetFileNameWithoutExtension(file);

            // Checked rows with an empty ToolNo count as controller errors and all others as tool
            // errors. With no checked list, the stored filter expressions are used instead.
            var recvTarget = checkedIdList?.Where(x => string.IsNullOrEmpty(x.ToolNo)).Select(x => x.Id);
            var recvFilter = checkedIdList == null
                ? FilterRecv
                : x => recvTarget.Contains(x.Id);

            var toolTarget = checkedIdList?.Where(x => !string.IsNullOrEmpty(x.ToolNo)).Select(x => x.Id);
            var toolFilter = checkedIdList == null
                ? FilterTool
                : x => toolTarget.Contains(x.Id);

            // RecvTools encodes controller and tool as controller*10+tool, so 23 is controller 2,
            // tool 3. Integer division by 10 yields the controller numbers for controller errors,
            // and Distinct drops repeats such as 21 and 23 both giving 2. Tool errors are matched
            // on the full code.
            var recvTarget2 = RecvTools.Select(x => x / 10).Distinct().ToList();
            var toolTarget2 = RecvTools.ToList();

            // GetCsvDateCount yields the dates that have matching rows, and each date is exported
            // on its own, up to four at once.
            errHisRepository
                .GetCsvDateCount(recvFilter, toolFilter)
                .AsParallel()
                .WithDegreeOfParallelism(4)
                .ForAll(date =>
            {
                var targetDay = date.Date;
                DateTime minDate = DateTime.Parse(string.Format("{0:yyyy-MM-dd} 00:00:00", targetDay));
                DateTime maxDate = DateTime.Parse(string.Format("{0:yyyy-MM-dd} 23:59:59", targetDay));
                // Each day runs from 00:00:00 to 23:59:59. Without checked rows it is narrowed by
                // the RecvTools codes; with checked rows, only by the checked Ids.
                Expression<Func<T_LogRecvErr, bool>> targetRecv = checkedIdList == null
                    ? err => err.DateTime >= minDate && err.DateTime <= maxDate && recvTarget2.Any(tool => tool == err.RecvNo)
                    : err => err.DateTime >= minDate && err.DateTime <= maxDate && recvTarget.Contains(err.Id);
                Expression<Func<T_LogToolErr, bool>> targetTool = checkedIdList == null
                    ? err => err.DateTime >= minDate && err.DateTime <= maxDate && toolTarget2.Any(tool => tool == err.RecvNo * 10 + err.ToolNo)
                    : err => err.DateTime >= minDate && err.DateTime <= maxDate && toolTarget.Contains(err.Id);

                // Querying one day at a time keeps each in-memory array to a single day's rows
                // before it is split into files.
                var data = errHisRepository.GetCsvPageByQuery(targetRecv, targetTool);

                #region CSV出力

                // Materialised once so the count and the Skip/Take slices below all work over the
                // same rows.
                var dataArray = data.ToArray();
                int cnt = dataArray.Count();
                // Each file holds at most 1,000,000 rows, rounded up: 2,500,000 rows gives 2 + 1 =
                // 3 files, and 0 rows gives no file.
                int csvCount = cnt / 1000000;
                int remainder = cnt % 1000000 > 0 ? 1 : 0;
                csvCount += remainder;
                for (var k = 0; k < csvCount; k++)
                {
                    // The name combines the base file name, the day as yyyyMMdd, a three-digit
                    // part number starting at 001, and the current time, so the parts of one day
                    // stay distinct.
                    string fileOut = Path.Combine(fileDir, string.Format("{0}_{1:yyyyMMdd}_{2:D3}_{3:yyyyMMddHHmmss}.csv", fileName, targetDay, k + 1, DateTime.Now));
                    var outSrc = dataArray.Skip(k * 1000000).Take(1000000);
                    CsvConverter.FormatType = format;
                    CsvConverter.ToCsvData(outSrc, fileOut);
                }
                #endregion
            });
        }

        /// <summary>
        /// ページ削除（全ページ）
        /// </summary>
        /// <param name="checkedIdList">チェック行</param>
        public void Delete(List<PageGridCheckedInfo> checkedIdList)
        {
            // Without checked rows, the stored raw SQL filters decide what is deleted from each
            // table.
            string recvFilterRaw = RawSqlFilterRecv;
            string toolFilterRaw = RawSqlFilterTool;
            if (checkedIdList != null)
            {
                var recvTarget = checkedIdList.Where(x => string.IsNullOrEmpty(x.ToolNo)).Select(x => x.Id.ToString());
                var toolTarget = checkedIdList.Where(x => !string.IsNullOrEmpty(x.ToolNo)).Select(x => x.Id.ToString());
                // Checked Ids become a clause such as WHERE Id IN (4,7,9) for each table. A table
                // with no checked rows gets an empty string.
                recvFilterRaw = recvTarget.Any() ? "WHERE Id IN (" + recvTarget.Aggregate((a, b) => a + "," + b) + ")" : string.Empty;
                toolFilterRaw = toolTarget.Any() ? "WHERE Id IN (" + toolTarget.Aggregate((a, b) => a + "," + b) + ")" : string.Empty;
            }

            errHisRepository.DeleteByQuery(recvFilterRaw, toolFilterRaw);
        }
    }
}
