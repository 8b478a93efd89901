/*
 * Drives the tightening history screen. It turns paging grid events into the count label and the
 * selection state, and it turns button presses into sub-dialogs and grid refresh requests.
 * OnNavigatedTo subscribes to the grid events and OnNavigatedFrom drops them. PagingDataGridReset
 * rebuilds the count text, the first row number and the row-selected flag, and
 * PagingDataGridCheckChanged copies the checked IDs into checkedIdList. One isOpened flag is
 * shared by the row-select handler and every command, so only one action runs at a time. The flag
 * starts true and is first cleared by the first grid reset. The filter, collection and delete
 * paths end by publishing PagingDataGridRefreshEvent so the grid reloads.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;

using Prism.Events;
using Prism.Regions;
using Prism.Services.Dialogs;

using Reactive.Bindings;
using Reactive.Bindings.Extensions;

using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Services.Interfaces;
using FasteningManager.Core;
using FasteningManager.Core.Events;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;

namespace FasteningManager.Modules.WorkingHistory.ViewModels
{
    /// <summary>
    /// 作業/締付履歴管理画面のViewModel
    /// </summary>
    public class ViewTighteningHistoryViewModel : RegionViewModelBase
    {
        #region プロパティ・変数
        /// <summary>
        /// 更新ボタン
        /// </summary>
        public ReactiveCommand RefreshCommand { get; set; }
        /// <summary>
        /// フィルターボタン
        /// </summary>
        public ReactiveCommand FilterSettingCommand { get; set; }
        /// <summary>
        /// 表示項目ボタン
        /// </summary>
        public ReactiveCommand DisplaySettingCommand { get; set; }
        /// <summary>
        /// CSV出力ボタン
        /// </summary>
        public ReactiveCommand CsvOutputCommand { get; set; }
        /// <summary>
        /// データ取得ボタン
        /// </summary>
        public ReactiveCommand DataCollectCommand { get; set; }
        /// <summary>
        /// データ削除ボタン
        /// </summary>
        public ReactiveCommand DataDeleteCommand { get; set; }
        /// <summary>
        /// カウント
        /// </summary>
        public ReactiveProperty<string> Count { get; set; }
        /// <summary>
        /// 全選択チェック状態
        /// </summary>
        public ReactiveProperty<bool> IsAllChecked { get; set; }
        /// <summary>
        /// 行選択状態
        /// </summary>
        public ReactiveProperty<bool> IsRowChecked { get; set; }

        /// <summary>
        /// フィルターされた件数
        /// </summary>
        private int filterCount { get; set; }
        /// <summary>
        /// 開始行番号
        /// </summary>
        private int pageIndex { get; set; }
        /// <summary>
        /// リフレッシュ方法
        /// </summary>
        private PagingGridRefreshType refreshType { get; set; }
        /// <summary>
        /// 表示件数
        /// </summary>
        private ReactiveProperty<int> dispCount { get; set; }
        /// <summary>
        /// チェックしたID
        /// </summary>
        private ObservableCollection<PageGridCheckedInfo> checkedIdList { get; set; }
        /// <summary>
        /// データ取得ボタン
        /// </summary>
        private ReactiveProperty<bool> isCollectable { get; set; }

        /// <summary>
        /// データ共有クラス
        /// </summary>
        private AppDataContainer container;
        /// <summary>
        /// 波形表示ウィンドウフラグ
        /// </summary>
        private bool isOpened = true;
        /// <summary>
        /// ナビゲートフラグ
        /// </summary>
        private bool isNavigate = true;

        /// <summary>
        /// 波形データサービス
        /// </summary>
        private readonly IWaveDataService waveDataService;
        /// <summary>
        /// データ収集サービス
        /// </summary>
        private readonly IDataCollectService dataCollectService;

        #endregion

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="container"></param>
        /// <param name="eventAggregator"></param>
        /// <param name="waveDataService"></param>
        /// <param name="dataCollectService"></param>
        /// <param name="dialogService"></param>
        /// <param name="logger"></param>
        public ViewTighteningHistoryViewModel(AppDataContainer container,
                                              IEventAggregator eventAggregator,
                                              IWaveDataService waveDataService,
                                              IDataCollectService dataCollectService,
                                              IMaterialDesignDialogService dialogService,
                                              ILogger logger)
                                              : base(eventAggregator, dialogService, logger)
        {
            this.container = container;
            this.waveDataService = waveDataService;
            this.dataCollectService = dataCollectService;

            // The collection is created once and afterwards only cleared and refilled, so the
            // IsRowChecked observable built on its CollectionChanged stays attached to the same
            // instance.
            checkedIdList = new ObservableCollection<PageGridCheckedInfo>();

            // The label stays empty until the first PagingDataGridReset formats it.
            Count = new ReactiveProperty<string>(string.Empty).AddTo(disposables);
            IsAllChecked = new ReactiveProperty<bool>().AddTo(disposables);

            // チェック状態変更時(全行)
            IsAllChecked.Subscribe(x =>
            {
                // Each change of the header checkbox is published with grid type Tightening. This
                // includes the reset to false in PagingDataGridReset, and it lets the grid check
                // or clear all of its rows.
                eventAggregator.GetEvent<PagingDataGridSelectAllFromViewEvent>().Publish(new SelectAllStatusFromView() { GridType = PageDataGridType.Tightening, IsCheckedSelectAll = x});
            }).AddTo(disposables);

            // 行が1つでもチェックされているかどうか
            IsRowChecked = checkedIdList.CollectionChangedAsObservable()
                                        .Select(_ => checkedIdList.Any()).ToReactiveProperty().AddTo(disposables);

            // 件数
            dispCount = new ReactiveProperty<int>(0).AddTo(disposables);

            // データ取得ボタン
            isCollectable = new ReactiveProperty<bool>(true).AddTo(disposables);

            // 更新ボタン
            RefreshCommand = new ReactiveCommand().WithSubscribe(Refresh).AddTo(disposables);
            // フィルタボタン
            FilterSettingCommand = new ReactiveCommand().WithSubscribe(FilterSetting).AddTo(disposables);
            // 表示項目ボタン
            DisplaySettingCommand = new ReactiveCommand().WithSubscribe(DisplaySetting).AddTo(disposables);
            // CSV出力ボタン
            CsvOutputCommand = new[] { IsAllChecked.CombineLatest(dispCount, (x, y) => x && (y > 0)), IsRowChecked }.CombineLatest(x => x.Any(y => y)).ToReactiveCommand().WithSubscribe(CsvOutput).AddTo(disposables);
            // データ取得ボタン
            DataCollectCommand = isCollectable.ToReactiveCommand().WithSubscribe(DataCollect).AddTo(disposables);
            // データ削除ボタン
            DataDeleteCommand = new[] { IsAllChecked.CombineLatest(dispCount, (x, y) => x && (y > 0)), IsRowChecked }.CombineLatest(x => x.Any(y => y)).ToReactiveCommand().WithSubscribe(DataDelete).AddTo(disposables);
}
#endregion

        #region メソッド
        /// <summary>
        /// ナビゲート時
        /// </summary>
        /// <param name="navigationContext"></param>
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            LogInfo("[画面]表示", "OnNavigatedTo");
            // The row handler and subscriptions set up below are undone in OnNavigatedFrom, which
            // keeps repeated navigation from stacking handlers.
            base.OnNavigatedTo(navigationContext);

            // 行選択時
            container.DataGridParameter.RowSelected = async (x) =>
            {
                try
                {
                    // null
                    var ttngDispInfo = (x as TtngDispInfo);
                    // The grid hands over an untyped row. Rows that are not TtngDispInfo, or that
                    // have no wave data, are ignored. Returning here skips the reset at the end,
                    // so whatever holds isOpened keeps it.
                    if ((ttngDispInfo == null) || (!waveDataService.IsExistWaveData(ttngDispInfo))) { return; }

                    // Any other running action also blocks the wave window, because every command
                    // uses this same flag.
                    if (isOpened)
                    {
                        LogWarn("[押下]波形表示ボタン：2重押下につきキャンセル", "OnNavigatedTo");
                        return;
                    }
                    isOpened = true;

                    await ShowSubDialog("ViewWaveData", ttngDispInfo);
                }
                catch (Exception e)
                {
                    LogError("[画面]表示失敗", e, "OnNavigatedTo");
                    await ShowInfo(string.Empty, Resources.Properties.Resources.WaveDetailShowNg);
                }
                // Reached after a success and after the caught failure, so a failed wave window
                // still frees the screen; the early returns above never get here.
                isOpened = false;
            };

            // PagingDataGridResetEventの購読を開始します
            eventAggregator.GetEvent<PagingDataGridResetEvent>().Subscribe(PagingDataGridReset, ThreadOption.PublisherThread, false, x => x?.GridType == PageDataGridType.Tightening);
            // PagingDataGridCheckChangedEventの購読を開始します
            eventAggregator.GetEvent<PagingDataGridCheckChangedEvent>().Subscribe(PagingDataGridCheckChanged);
            // DataCollectAbortedEventの購読を開始します
            eventAggregator.GetEvent<DataCollectAbortEvent>().Subscribe(DataCollectAborted);

            // DB監視開始要求
            eventAggregator.GetEvent<DbWatchEvent>().Publish();
        }

        /// <summary>
        /// ナビゲートから離れるとき
        /// </summary>
        /// <param name="navigationContext"></param>
        public override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            LogInfo("[画面]終了", "OnNavigatedFrom");

            // Clearing the callback stops rows clicked after leaving from opening wave dialogs
            // through this instance.
            container.DataGridParameter.RowSelected = null;

            // Unsubscribing passes the same method references used in OnNavigatedTo, so each
            // handler is removed.
            eventAggregator.GetEvent<PagingDataGridResetEvent>().Unsubscribe(PagingDataGridReset);
            eventAggregator.GetEvent<PagingDataGridCheckChangedEvent>().Unsubscribe(PagingDataGridCheckChanged);
            eventAggregator.GetEvent<DataCollectAbortEvent>().Unsubscribe(DataCollectAborted);

            // SideBarTreeChangedStopEvent
            eventAggregator.GetEvent<SideBarTreeChangedStopEvent>().Publish();

            base.OnNavigatedFrom(navigationContext);
        }

        /// <summary>
        /// ページンググリッド再設定
        /// </summary>
        /// <param name="param"></param>
        private void PagingDataGridReset(PagingDataGridResetParameter param)
        {
            // With a null parameter, the earlier refreshType, filterCount, pageIndex and dispCount
            // are reused to rebuild the label, and IsRowChecked becomes false because
            // null?.SelectedCount > 0 is false.
            if (param != null)
            {
                // リフレッシュ方法
                refreshType = param.RefreshType;

                // フィルターされた件数
                filterCount = param.FilterCount;

                // 表示件数
                dispCount.Value = param.DispCount;

                // 開始行番号
                var itemsPerPage = PageDataGridType.Tightening.GetItemsParPage();
                // Converts a 1-based page to its first row number: with 50 per page, page 3 gives
                // 150 - 49 = 101.
                pageIndex = (itemsPerPage * param.CurrentPage) - (itemsPerPage - 1);
            }

            // 件数
            Count.Value = string.Format(Resources.Properties.Resources.TighteningLblCount, filterCount, pageIndex, dispCount.Value);

            // 全選択のリセット
            if (refreshType == PagingGridRefreshType.ItemChanged) { IsAllChecked.Value = false; }

            // 行選択
            IsRowChecked.Value = (param?.SelectedCount > 0) ? true : false;

            // isNavigate starts true, so only the first reset after construction clears isOpened,
            // which also starts true. Until that reset, row selection and all buttons are refused.
            if (isNavigate)
            {
                isNavigate = false;
                // 波形表示ウィンドウフラグ
                isOpened = false;
            }
        }

        /// <summary>
        /// チェック状態変更
        /// </summary>
        /// <param name="checkedList"></param>
        private void PagingDataGridCheckChanged(IEnumerable<PageGridCheckedInfo> checkedList)
        {
            // Clear raises a change by itself, so IsRowChecked recomputes and ends false when
            // checkedList is empty.
            checkedIdList.Clear();
            checkedIdList.AddRange(checkedList);
        }

        /// <summary>
        /// データ収集中断
        /// </summary>
        private void DataCollectAborted()
        {
            // Once an abort is reported, DataCollectCommand stays disabled for the rest of this
            // instance, because nothing here sets isCollectable back to true.
            isCollectable.Value = false;
        }

        /// <summary>
        /// 更新ボタン押下
        /// </summary>
        private void Refresh()
        {
            LogInfo("[押下]更新ボタン", "Refresh");

            // 処理中
            if (isOpened)
            {
                LogWarn("[押下]更新ボタン：2重押下につきキャンセル", "Refresh");
                return;
            }
            // Nothing is awaited between setting and clearing the flag, so the guard only refuses
            // a refresh while another action already holds it.
            isOpened = true;

            // ページンググリッドリフレッシュ
            eventAggregator.GetEvent<PagingDataGridRefreshEvent>().Publish();

            isOpened = false;
        }

        /// <summary>
        /// フィルターボタン押下
        /// </summary>
        private async void FilterSetting()
        {
            LogInfo("[押下]フィルターボタン", "FilterSetting");

            // 処理中
            if (isOpened)
            {
                LogWarn("[押下]フィルターボタン：2重押下につきキャンセル", "FilterSetting");
                return;
            }
            isOpened = true;

            // フィルター設定の表示
            var param = new FilterSettingParam()
            {
                Start = Resources.Config.ConfigService.Current["TighteningStart"],
                End = Resources.Config.ConfigService.Current["TighteningEnd"]
            };
            // The dialog opens with the currently saved start and end strings.
            var dlgRslt = await ShowSubDialog("ViewFilterSetting", param);

            // フィルター設定画面のOKボタンが押された時
            if (ButtonResult.OK == dlgRslt.Result)
            {
                try
                {
                    // A missing or empty value clears the saved bound. Other text goes through
                    // DateTime.Parse in the current culture and is stored as yyyy/MM/dd. If End
                    // fails to parse, the new Start has already been saved.
                    dlgRslt.Parameters.TryGetValue<string>("Start", out string start);
                    Resources.Config.ConfigService.Current["TighteningStart"] = string.IsNullOrEmpty(start) ? string.Empty : DateTime.Parse(start).ToString("yyyy/MM/dd");
                    dlgRslt.Parameters.TryGetValue<string>("End", out string end);
                    Resources.Config.ConfigService.Current["TighteningEnd"] = string.IsNullOrEmpty(end) ? string.Empty : DateTime.Parse(end).ToString("yyyy/MM/dd");
                }
                catch (Exception e)
                {
                    // The flag is reset before returning so the screen stays usable after the
                    // failure.
                    LogWarn("[変更]フィルター設定失敗…" + e.Message, "FilterSetting");
                    isOpened = false;
                    return;
                }

                // SideBarNodeChangedEvent
                eventAggregator.GetEvent<SideBarNodeChangedEvent>().Publish(null);

                // ページンググリッドリフレッシュ
                eventAggregator.GetEvent<PagingDataGridRefreshEvent>().Publish();
            }

            // Cancel also ends here, leaving the saved filter and the grid unchanged.
            isOpened = false;
        }

        /// <summary>
        /// 表示項目ボタン押下
        /// </summary>
        private async void DisplaySetting()
        {
            // On OK, only the hide-column event is published; the grid is not refreshed.
            LogInfo("[押下]表示項目ボタン", "DisplaySetting");

            // 処理中
            if (isOpened)
            {
                LogWarn("[押下]表示項目ボタン：2重押下につきキャンセル", "DisplaySetting");
                return;
            }
            isOpened = true;

            // 表示項目設定の表示
            var dlgRslt = await ShowSubDialog("ViewDisplaySetting");

            // 表示項目設定画面のOKボタンが押された時
            if (ButtonResult.OK == dlgRslt.Result)
            {
                // ページンググリッド表示項目表示
                eventAggregator.GetEvent<PagingDataGridHideColumnEvent>().Publish();
            }
            // エラー時
            else if (ButtonResult.No == dlgRslt.Result)
            {
                // The flag is cleared first because the throw skips the reset at the end. The
                // exception is raised out of an async void method with only the dialog's message
                // carried over.
                dlgRslt.Parameters.TryGetValue<Exception>("Exception", out Exception e);
                isOpened = false;
                throw new Exception(e.Message);
            }

            // Cancel and any result other than OK or No just free the flag.
            isOpened = false;
        }

        /// <summary>
        /// CSV出力ボタン押下
        /// </summary>
        private async void CsvOutput()
        {
            // The command is enabled only when the header checkbox is set with dispCount above
            // zero, or when at least one row is checked. With the header box set,
            // ViewDataManipulate gets null in place of an ID list; otherwise it gets a ToList copy
            // of checkedIdList.
            LogInfo("[押下]CSV出力ボタン", "CsvOutput");

            // 処理中
            if (isOpened)
            {
                LogWarn("[押下]CSV出力ボタン：2重押下につきキャンセル", "CsvOutput");
                return;
            }
            isOpened = true;

            // メッセージボックスを開く（CSV出力しますか？）
            var quesRslt = await ShowQuestion(string.Empty, Resources.Properties.Resources.CsvExecQuestion);

            // OK
            if (quesRslt != ButtonResult.OK)
            {
                LogInfo("[出力]キャンセル(確認)", "CsvOutput");
                isOpened = false;
                return;
            }

            // CSVフォーマット選択画面を開く
            var fmtRslt = await ShowSubDialog("ViewSelectCsvFormat");
            // Every early exit below clears isOpened before returning, because the reset at the
            // end would otherwise be skipped.
            if (fmtRslt.Result != ButtonResult.OK)
            {
                LogInfo("[出力]キャンセル(フォーマット選択)", "CsvOutput");
                isOpened = false;
                return;
            }
            CsvFormat format;
            // The key and type must match what ViewSelectCsvFormatViewModel.Apply stores.
            if (!fmtRslt.Parameters.TryGetValue<CsvFormat>("format", out format))
            {
                LogWarn("[出力]フォーマット選択不正", "CsvOutput");
                isOpened = false;
                return;
            }

            // SaveFileDialogを開く
            using (var fileDlg = new System.Windows.Forms.SaveFileDialog())
            {
                fileDlg.Title = Resources.Properties.Resources.CsvFileDlgTitle;
                fileDlg.Filter = "CSV files|*.csv";
                fileDlg.AddExtension = true;

                // OK
                if (fileDlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                {
                    LogInfo("[出力]キャンセル", "CsvOutput");
                    isOpened = false;
                    return;
                }

                // CSV出力画面の表示
                var rslt = await ShowSubDialog("ViewDataManipulate", PageDataGridType.Tightening
                                                                   , PageDataGridCommand.Output
                                                                   , IsAllChecked.Value ? null : checkedIdList.ToList()
                                                                   , fileDlg.FileName
                                                                   , format);

                // ダイアログ表示
                // 戻り値によるメッセージの分岐
                if (ButtonResult.OK == rslt.Result)
                {
                    // Any result other than OK from the output dialog, Cancel included, shows the
                    // failure message.
                    await ShowInfo(string.Empty, Resources.Properties.Resources.CsvExecComplete);
                }
                else
                {
                    await ShowInfo(string.Empty, Resources.Properties.Resources.CsvExecNg);
                }
            }

            // Cleared after the using block, so the save dialog is disposed before another action
            // can start.
            isOpened = false;
        }

        /// <summary>
        /// データ取得ボタン押下
        /// </summary>
        private async void DataCollect()
        {
            // The command is bound to isCollectable, so it stops being enabled after
            // DataCollectAborted has run.
            LogInfo("[押下]データ取得ボタン", "DataCollect");

            // 処理中
            if (isOpened)
            {
                LogWarn("[押下]データ取得ボタン：2重押下につきキャンセル", "DataCollect");
                return;
            }
            isOpened = true;

            // メッセージボックスを開く（データ取得しますか？）
            var quesRslt = await ShowQuestion(string.Empty, Resources.Properties.Resources.CollectionQuestion);

            // OK
            if (quesRslt != ButtonResult.OK)
            {
                LogInfo("[取得]キャンセル(確認)", "DataCollect");
                isOpened = false;
                return;
            }

            // 多重起動禁止
            if (dataCollectService.IsRunning)
            {
                // The running check comes after the confirmation, so the user confirms first and
                // only then learns that a collection is already running.
                await ShowInfo(string.Empty, Resources.Properties.Resources.CollectionWarn);
                LogInfo("[取得]中断：データ収集中", "DataCollect");
                isOpened = false;
                return;
            }

            // データ取得の表示
            var rslt = await ShowSubDialog("ViewDataCollect", new List<DataCollectKind> { DataCollectKind.TighteningHistory });

            // 強制終了
            if (rslt.Result == ButtonResult.Abort)
            {
                // A forced end shows no message and does not refresh the grid.
                LogInfo("[取得]強制終了", "DataCollect");
                isOpened = false;
                return;
            }

            // 戻り値によるメッセージの表示
            rslt.Parameters.TryGetValue<string>("CollectResult", out string result);
            // The message text comes from the dialog's "CollectResult" parameter rather than from
            // a resource.
            await ShowInfo(string.Empty, result);

            // ページンググリッドリフレッシュ
            eventAggregator.GetEvent<PagingDataGridRefreshEvent>().Publish();

            isOpened = false;
        }

        /// <summary>
        /// データ削除ボタン押下
        /// </summary>
        private async void DataDelete()
        {
            // Enabled under the same condition as CsvOutputCommand. With the header box set, null
            // replaces the ID list, which asks the manipulate dialog to act without a specific ID
            // selection.
            LogInfo("[押下]データ削除ボタン", "DataDelete");

            // 処理中
            if (isOpened)
            {
                LogWarn("[押下]データ削除ボタン：2重押下につきキャンセル", "DataDelete");
                return;
            }
            isOpened = true;

            // メッセージボックスを開く（データ削除しますか？）
            var quesRslt = await ShowQuestion(string.Empty, Resources.Properties.Resources.DeleteQuestion);

            // OK
            if (quesRslt != ButtonResult.OK)
            {
                LogInfo("[削除]キャンセル(確認)", "DataDelete");
                isOpened = false;
                return;
            }

            // 削除コマンドの実行
            var rslt = await ShowSubDialog("ViewDataManipulate", PageDataGridType.Tightening
                                                               , PageDataGridCommand.Delete
                                                               , IsAllChecked.Value ? null : checkedIdList.ToList());

            // ダイアログ表示
            // 戻り値によるメッセージの分岐
            if (ButtonResult.OK == rslt.Result)
            {
                await ShowInfo(string.Empty, Resources.Properties.Resources.DeleteComplete);
            }
            else
            {
                // Any result other than OK shows the failure message, whatever the dialog
                // returned.
                await ShowInfo(string.Empty, Resources.Properties.Resources.DeleteNg);
            }

            // ページンググリッドリフレッシュ
            eventAggregator.GetEvent<PagingDataGridRefreshEvent>().Publish();

            // The grid refresh is published before this line whether the delete succeeded or not,
            // so the view reloads after a partial failure as well.
            isOpened = false;
        }
        #endregion
    }
}
