/*
 * Serves calibration-history rows to a paged view, seeds the history table, and exports rows to
 * CSV. Queries go through the calibration-history repository using the Filter expression.
 * Entity2Disp turns each entity into a display model whose ColumnChanged callback writes edits
 * back through UpdateById. Tightening records supply the newest record Id for each receiver and
 * tool in UpdateLatest. Callers set Filter and LimitParPage before Refresh, because Refresh,
 * FilterCount and TotalPage all read them.
 */
using FasteningManager.Core.Converters;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataContract.Repositories;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Resources.Config;
using FasteningManager.Resources.Properties;
using FasteningManager.Services.Interfaces;
using Reactive.Bindings;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;

namespace FasteningManager.Services
{
    public class CalibrationService : ServiceBase, ICalibrationService, IPagingDataService<CalibrationHistoryModel>
    {
        /// <summary>
        /// リポジトリ情報
        /// </summary>
        private readonly ICalibrationHistoryRepository calibRepository;
        /// <summary>
        /// Read only by UpdateLatest, to find the newest tightening record for each receiver and
        /// tool pair.
        /// </summary>
        private readonly ITighteningRepository tighteningRepository;

        /// <summary>
        /// PageDataObjects - 表示用ページデータリスト
        /// </summary>
        public ObservableCollection<CalibrationHistoryModel> PageData { get; private set; }

        /// <summary>
        /// LimitParPage - ページデータリミット
        /// </summary>
        public int LimitParPage
        {
            // The page size is kept in the repository rather than here, so the paging queries and
            // this property always agree.
            get => calibRepository.LimitParPage;
            set => calibRepository.LimitParPage = value;
        }

        /// <summary>
        /// TotalCount - 締結機の合計数
        /// </summary>
        public int TotalCount => calibRepository.GetTotalCount();

        /// <summary>
        /// FilterCount - 表示する締結機の合計数
        /// </summary>
        public int FilterCount => calibRepository.GetFilterCount(Filter);

        /// <summary>
        /// TotalPage - 表示するページ数
        /// </summary>
        public int TotalPage => calibRepository.GetPageCount(Filter);

        /// <summary>
        /// Filter - data取得Filter
        /// </summary>
        public Expression<Func<T_CalibrationHistory, bool>> Filter { get; set; }

        /// <summary>
        /// rawSQlFilter - data取得Filter
        /// </summary>
        public string RawSqlFilter { get; set; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="caliRepository">CalibrationRepositoryインスタンス</param>
        /// <param name="logger">LoggerService.Loggerインスタンス</param>
        public CalibrationService(ICalibrationHistoryRepository caliRepository, ITighteningRepository tighteningRepository, ILogger logger)
            : base(logger)
        {
            calibRepository = caliRepository;
            this.tighteningRepository = tighteningRepository;
            PageData = new ObservableCollection<CalibrationHistoryModel>();
            // A match-all filter, so counts, pages and exports cover every row until a caller sets
            // a narrower one.
            Filter = (x) => true;
        }

        /// <summary>
        /// Initialize - Databaseの初期化(初回起動時等のデータ設定)
        /// </summary>
        public void Initialize()
        {
            // 締め付け機の数 * 変更履歴数まではそのままレコードを増やす
            const int constUseCountMax = 10;            // 投入するレコード数(新しい順)
            // With 10 records per tool and 8 tools, the seed is 80 rows, and seeding stops once
            // the table holds at least that many.
            const int toolCount = 8;

            // レコード数が最大数を越えている場合は、データベースの初期化を行わない
            if (calibRepository.Count() >= constUseCountMax * toolCount)
            {
                return;
            }

            // 締結機別の連番を再度填め直し
            var newRecords = Enumerable.Range(1, constUseCountMax)
                .SelectMany((recv, i) => Enumerable.Range(1, toolCount).Select(
                    (tool, j) =>
                    {
                        // The selector indexes give RecvNo 1 to 10 and ToolNo 1 to 8, so the first
                        // entity is (1,1) and the last is (10,8).
                        var entity = new T_CalibrationHistory()
                        {
                            RecvNo = i + 1,
                            ToolNo = j + 1,
                        };
                        return entity;
                    }))
                            .OrderBy(x => x.RecvNo).ThenBy(x => x.ToolNo);

            // The sequence is lazy and is built only when AddRange enumerates it.
            calibRepository.AddRange(newRecords);
        }

        /// <summary>
        /// UpdateLatest - 最新情報異期化
        /// </summary>
        public void UpdateLatest()
        {
            // Each value from GetReceiversTools packs receiver and tool as receiver*10+tool: 23
            // gives receiver 2 (23/10) and tool 3 (23%10). For each pair, the Id of the element
            // GetMaxElement picks by DateTime is taken.
            var recvtools = tighteningRepository.GetReceiversTools().Select(q =>
                tighteningRepository.GetMaxElement(p => p.DateTime, x => x.RecvNo == Math.Abs(q / 10) && x.ToolNo == (q % 10)).Id);

            // ToArray runs every lookup before the repository is called, so UpdateLatest receives
            // one Id per receiver and tool pair.
            calibRepository.UpdateLatest(recvtools.ToArray());
        }

        /// <summary>
        /// Change - フィルター変更
        /// </summary>
        public void Change()
        {
            // Filtering here goes through the Filter expression, which FilterCount and TotalPage
            // read directly, as in TorqueCheckService.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Refresh - 表示を更新
        /// * nPage や、FilterやLimtなどをパラメータとして設定した後にリフレッシュするようにして下さい*
        /// </summary>
        /// <param name="page">取得するページ数(1 ～ [総合ページ数])</param>
        public void Refresh(int page)
        {
            // Sorting by receiver and then tool happens after the page is fetched, so it orders
            // rows within this page only. ToArray finishes the query before PageData is cleared,
            // so a failing query leaves the old rows on screen.
            var temp = calibRepository.GetPageByQuery(page, Filter)
                .OrderBy(x => x.RecvNo)
                .ThenBy(x => x.ToolNo)
                .Select(x => Entity2Disp(x)).ToArray();

            PageData.Clear();
            PageData.AddRange(temp);
        }

        /// <summary>
        /// 締め付け情報をoutput
        /// </summary>
        /// <param name="file">出力ファイル名</param>
        /// <param name="checkedIdList">出力情報リスト</param>
        public void Output(string file, List<PageGridCheckedInfo> checkedIdList, CsvFormat format = CsvFormat.PerioudAndComma)
        {
            IEnumerable<CalibrationHistoryModel> calibrations;
            // A null list exports every row that matches Filter. Otherwise only the checked Ids
            // are exported, and Filter is ignored.
            if (checkedIdList == null)
            {
                // Rows with TighteningToolNo of 0 or less are left out in both branches. The query
                // stays lazy and runs inside ToCsvData.
                calibrations = calibRepository.GetByQuery(Filter).Where(x => x.TighteningToolNo > 0).OrderBy(x => x.RecvNo).ThenBy(x => x.ToolNo).Select(x => Entity2Disp(x));
            }
            else
            {
                // checkedIDListに一致したIdを抽出して、それを元に一致するレコードを取得
                calibrations = calibRepository.GetByQuery(x => checkedIdList.Select(x => x.Id).Contains(x.Id)).Where(x => x.TighteningToolNo > 0).OrderBy(x => x.RecvNo).ThenBy(x => x.ToolNo).Select(x => Entity2Disp(x));
            }

            // 出力CSV形式を変更
            CsvConverter.FormatType = format;
            // FormatType is set on CsvConverter itself rather than passed in, so it has to be
            // assigned right before each export. Rows go out by receiver and tool number.
            CsvConverter.ToCsvData(calibrations, file);
        }

        /// <summary>
        /// entity型をDTO型へ変更
        /// </summary>
        /// <param name="src">変更元情報</param>
        /// <returns>変更後情報</returns>
        private CalibrationHistoryModel Entity2Disp(T_CalibrationHistory src)
        {
            var dst = new CalibrationHistoryModel();

            // 参照先の情報をまとめる
            var description = string.Empty;
            if (!String.IsNullOrEmpty(src.ToolIdentifier))
            {
                var matches = Regex.Matches(src.ToolIdentifier.Substring(0, 4), "[0-9]{2}");
                if (!matches.Any())
                {
                    description = string.Empty;
                }
                else
                {
                    description = matches.Select(x => x.Value).Aggregate((a, b) => a + "/" + b);
                }
            }

            // Id is carried over so that ColumnChanged can write edits back to the same record.
            dst.Id = src.Id;
            dst.RecvName = src.RecvName;
            dst.RecvModel = src.RecvModel;

            // 型番はシリアル番号ごと出力する
            dst.RecvInformation = src.RecvSerial.Substring(0, src.RecvSerial.Length - 4);

            // Receiver and tool numbers become display text with a resource prefix, for example
            // the prefix followed by 3.
            dst.RecvNo = $"{Resources.Properties.Resources.TreeNodeRecvNo}{src.RecvNo}";
            dst.ToolNo = $"{Resources.Properties.Resources.TreeNodeToolNo}{src.ToolNo}";

            dst.ToolProduct = src.ToolModel;
            dst.Serial = src.ToolIdentifier;
            dst.ComIdentifier = src.ComIdentifier;

            // Work and impact times are copied unchanged, and the screw counts stay null when the
            // entity has no value.
            dst.WorkingTime = src.TotalWorkTime;
            dst.BlowingTime = src.TotalImpactTime;
            dst.ImpactScrewCount = src.TotalImpactScrewCount == null ? null : (int?)src.TotalImpactScrewCount;
            dst.ScrewCount = src.TotalScrewCount == null ? null : (int?)src.TotalScrewCount;
            // Dates are stored as strings. A string that is null or does not parse gives null,
            // which leaves the cell empty instead of throwing.
            dst.LatestCalibrate.Value = DateTime.TryParse(src.CalibrationDate, out var calib) ? calib : null;
            dst.NextCariblate.Value = DateTime.TryParse(src.NextCalibration, out var cali) ? cali : null;
            dst.UseStartDate.Value = DateTime.TryParse(src.CalibListColUseStartDate, out var usedate) ? usedate : null;
            // The repair column is filled from LastUsedDate. ColumnChanged writes it back in the
            // same position of UpdateById.
            dst.LatestRepair.Value = DateTime.TryParse(src.LastUsedDate, out var repair) ? repair : null;
            dst.Memo.Value = src.MemoList;
            // Every row shares this service's callback, so an edit on any row goes straight to the
            // repository.
            dst.ColumnChanged = ColumnChanged;
            // The display language is read once per row when it is built, so rows already shown
            // keep the language they were built with.
            dst.DateLanguage.Value = ConfigService.GetCurrentXmlLanguage();

            return dst;
        }

        /// <summary>
        /// Sends all four editable dates and the memo together by Id, so any single edit rewrites
        /// the other values from the row as well.
        /// </summary>
        private void ColumnChanged(CalibrationHistoryModel row)
        {
            // 編集値が変更されたので、記録する
            calibRepository.UpdateById(row.Id, row.LatestCalibrate.Value, row.NextCariblate.Value, row.UseStartDate.Value, row.LatestRepair.Value, row.Memo.Value);
        }
    }
}
