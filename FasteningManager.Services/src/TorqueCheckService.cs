/*
 * Backs the torque wrench check history grid: pages of T_TorqueCheckHistory rows are converted to
 * TorqueCheckHistoryModel for display, and grid edits are written back. Refresh fills PageData
 * using Filter and, on a page that is not full, appends an editable input row preset with RecvNo,
 * ToolNo and the current time. Every row carries ColumnChanged as its callback. That callback
 * converts the row back to an entity, updates or adds it depending on its Id, then raises
 * InputChanged. Delete removes either the checked Ids or the rows matching RawSqlFilter.
 */
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataContract.Entities;
using FasteningManager.DataContract.Repositories;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Resources.Config;
using FasteningManager.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;

namespace FasteningManager.Services
{
    /// <summary>
    /// トルクレンチ機能チェックのサービスクラス
    /// </summary>
    public class TorqueCheckService : ServiceBase, ITorqueCheckService, IPagingDataService<TorqueCheckHistoryModel>
    {
        /// <summary>
        /// トルクチェックリポジトリー
        /// </summary>
        private readonly ITorqueCheckRepository trqRepository;

        #region IPagingDataService

        /// <summary>
        /// ページャーに紐づけるデータ
        /// </summary>
        public ObservableCollection<TorqueCheckHistoryModel> PageData { get; private set; }

        /// <summary>
        /// ページあたりの取得件数
        /// </summary>
        public int LimitParPage
        {
            // Page size is stored on the repository; this property only forwards to it, and
            // Refresh compares each page's row count against it.
            get => trqRepository.LimitParPage;
            set => trqRepository.LimitParPage = value;
        }

        /// <summary>
        /// フィルター任意の総件数
        /// </summary>
        public int TotalCount => trqRepository.GetTotalCount() + 1;

        /// <summary>
        /// 任意フィルターの総件数
        /// </summary>
        public int FilterCount => trqRepository.GetFilterCount(Filter);

        /// <summary>
        /// ページ数
        /// </summary>
        public int TotalPage => trqRepository.GetPageCount(Filter);

        /// <summary>
        /// DBクエリーの条件
        /// </summary>
        public Expression<Func<T_TorqueCheckHistory, bool>> Filter { get; set; }

        /// <summary>
        /// DBクエリーの条件（文字列）
        /// </summary>
        public string RawSqlFilter { get; set; }
        #endregion

        #region ITorqueCheckService

        /// <summary>
        /// コントローラ番号
        /// </summary>
        public int RecvNo { get; set; }

        /// <summary>
        /// ナットランナー番号
        /// </summary>
        public int ToolNo { get; set; }

        /// <summary>
        /// グリッドビューで行が入力されたアクション
        /// </summary>
        public Action InputChanged { get; set; }

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="torqueCheck">トルク管理リポジトリーインスタンス</param>
        /// <param name="logger">ロガーインスタンス</param>
        public TorqueCheckService(ITorqueCheckRepository torqueCheck, ILogger logger)
            : base(logger)
        {
            this.trqRepository = torqueCheck;
            PageData = new ObservableCollection<TorqueCheckHistoryModel>();
            // Match-all default, so Refresh, FilterCount and TotalPage cover every row until
            // Filter is narrowed. The counts are computed by the repository from Filter on each
            // access and follow any change to it.
            Filter = x => true;
            RawSqlFilter = string.Empty;
        }

        /// <summary>
        /// フィルター変更
        /// </summary>
        public void Change()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// ページ更新
        /// </summary>
        /// <param name="page">指定のページ</param>
        public void Refresh(int page)
        {
            // Entity2Disp maps each entity. It turns a null DateTime into DateTime.MinValue, reads
            // the display language from ConfigService for every row, and attaches ColumnChanged so
            // edits reach the repository.
            var res = trqRepository.GetPageByQuery(page, Filter).Select(x => Entity2Disp(x));

            #region PageData更新

            PageData.Clear();
            PageData.AddRange(res.ToArray());
            // A page with fewer rows than LimitParPage gets a blank input row: with LimitParPage
            // 50 and 12 rows the grid shows 13, while a full page of 50 gets none.
            if (res.Count() != LimitParPage)
            {
                // The input row sets no Id, so when ColumnChanged fires for it, the Id check fails
                // and the Add branch creates a new record.
                var setting = new TorqueCheckHistoryModel()
                {
                    RecvNo = RecvNo.ToString(),
                    ToolNo = ToolNo.ToString(),
                    IsSelected = { Value = null }, // インプット用行は編集不可
                    Date = { Value = DateTime.Now }, // インプットデフォルト日付は現在日付
                    ColumnChanged = ColumnChanged,
                };
                // When this row is saved, Disp2Entity parses its RecvNo and ToolNo strings back to
                // int, and text that does not parse, such as A1, is stored as 0.
                PageData.Add(setting);
            }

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
            throw new NotSupportedException();
        }

        /// <summary>
        /// ページ削除
        /// </summary>
        /// <param name="checkedIdList">チェック行</param>
        public void Delete(List<PageGridCheckedInfo> checkedIdList)
        {
            // Checked rows become a clause such as WHERE Id IN (4,7,9). An empty but non-null list
            // makes Aggregate throw InvalidOperationException before the repository is called.
            string filterRaw = checkedIdList == null
                ? RawSqlFilter
                : "WHERE Id IN (" + checkedIdList.Select(x => x.Id.ToString()).Aggregate((a, b) => a + "," + b) + ")";
            trqRepository.DeleteByQuery(filterRaw);
        }

        /// <summary>
        /// エンティティを表示オブジェクトに変換
        /// </summary>
        /// <param name="src">エンティティオブジェクト</param>
        /// <returns>表示オブジェクト</returns>
        private TorqueCheckHistoryModel Entity2Disp(T_TorqueCheckHistory src) => new TorqueCheckHistoryModel()
        {
            Id = src.Id,
            RecvNo = src.RecvNo.ToString(),
            ToolNo = src.ToolNo.ToString(),
            Date = { Value = src.DateTime ?? DateTime.MinValue },
            TorqueCheck1 = { Value = src.TorqueCheck1 },
            TorqueCheck2 = { Value = src.TorqueCheck2 },
            TorqueSetting = { Value = src.SetTorque },
            ColumnChanged = ColumnChanged,
            DateLanguage = { Value = ConfigService.GetCurrentXmlLanguage() },
        };
        
        /// <summary>
        /// 表示オブジェクトをエンティティに変換
        /// </summary>
        /// <param name="src">表示オブジェクト</param>
        /// <returns>エンティティオブジェクト</returns>
        private T_TorqueCheckHistory Disp2Entity(TorqueCheckHistoryModel src) => new T_TorqueCheckHistory()
        {
            Id = src.Id,
            RecvNo = int.TryParse(src.RecvNo, out int recv) ? recv : 0,
            ToolNo = int.TryParse(src.ToolNo, out int tool) ? tool : 0,
            DateTime = src.Date.Value,
            SetTorque = src.TorqueSetting.Value,
            TorqueCheck1 = src.TorqueCheck1.Value,
            TorqueCheck2 = src.TorqueCheck2.Value,
        };

        /// <summary>
        /// インプット確定用アクション
        /// </summary>
        /// <param name="row">変更行</param>
        private void ColumnChanged(TorqueCheckHistoryModel row)
        {
            // 既存データかどうか
            if (row.Id > 0)
            {
                // 既存データの更新
                trqRepository.Update(Disp2Entity(row));
            }
            else
            {
                // 新規データの追加
                trqRepository.Add(Disp2Entity(row));
            }

            // 入力変更を通知する
            InputChanged?.Invoke();
        }
    }
}
