/*
 * Drives the calibration history screen around a paged grid of type Calibrate. The grid reports
 * its counts through PagingDataGridResetEvent, and this view model turns them into the Count text
 * and into dispCount, which enables CSV export. Row selection reaches this view model through the
 * container's DataGridParameter.RowSelected hook, which opens the torque check history dialog for
 * that row's receive and tool numbers. Row dialogs, CSV export and data collection share isOpened
 * as one busy lock: each returns early while it is set, sets it while running and clears it on the
 * exit paths it reaches. The lock starts set and is first released by the first grid reset after
 * construction.
 */
using System;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

using Prism.Events;
using Prism.Regions;
using Prism.Services.Dialogs;

using Reactive.Bindings;
using Reactive.Bindings.Extensions;

using FasteningManager.Core.Events;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Resources.DialogHost;
using FasteningManager.Resources.Properties;
using FasteningManager.Services.Interfaces;

namespace FasteningManager.Modules.Calibration.ViewModels
{
    public class ViewCalibrationHistoryViewModel : RegionViewModelBase
    {
        /// <summary>
        /// Shared application data; its DataGridParameter carries the row-selection callback that
        /// is installed on navigation and removed on leave.
        /// </summary>
        AppDataContainer container;
        private readonly ICalibrationService calibrationService;

        /// <summary>
        /// セカンド機 接続状態
        /// </summary>
        bool isOpened = true;

        /// <summary>
        /// 初回起動判定（帰ってくるたびにデータ更新を防止するためのフラグ）
        /// </summary>
        bool isNavigate = true;

        public ReactiveCommand CsvOutputCommand { get; set; }

        /// <summary>
        /// The async command stays unavailable until DataCollect's task finishes, on top of the
        /// isOpened check.
        /// </summary>
        public AsyncReactiveCommand DataCollectCommand { get; set; }

        /// <summary>
        /// 件数
        /// </summary>
        public ReactiveProperty<string> Count { get; set; }

        /// <summary>
        /// 表示件数
        /// </summary>
        private ReactiveProperty<int> dispCount { get; set; }

        public ReactivePropertySlim<TabItem> SelectedTab { get; set; }

        /// <summary>
        /// 検索件数
        /// </summary>
        private int filterCount { get; set; }

        /// <summary>
        /// ページ先頭のインデックス
        /// </summary>
        private int pageIndex { get; set; }

        /// <summary>
        /// Every property, command and subscription is added to disposables, so they end together
        /// with the view model.
        /// </summary>
        public ViewCalibrationHistoryViewModel(
            AppDataContainer container,
            ICalibrationService calibrationService,
            IEventAggregator eventAggregator,
            IMaterialDesignDialogService dialogService,
            ILogger logger) : base(eventAggregator, dialogService, logger)
        {
            this.container = container;
            this.calibrationService = calibrationService;

            Count = new ReactiveProperty<string>().AddTo(disposables);
            // Starts at 0, so CsvOutputCommand, which can run only while this is greater than 0,
            // stays disabled until a grid reset reports displayed rows.
            dispCount = new ReactiveProperty<int>(0).AddTo(disposables);
            SelectedTab = new ReactivePropertySlim<TabItem>().AddTo(disposables);

            // タブ切り替え
            SelectedTab
                .Where(x => x != null)
                .Subscribe(TabChanged)
                .AddTo(disposables);

            // CSV出力
            CsvOutputCommand = dispCount
                .Select(x => x > 0)
                .ToReactiveCommand()
                .WithSubscribe(() => CsvOutput())
                .AddTo(disposables);

            // データ取得ボタン押下
            DataCollectCommand = new AsyncReactiveCommand()
                .WithSubscribe(async () => await DataCollect())
                .AddTo(disposables);
        }

        /// <summary>
        /// 画面表示時処理
        /// </summary>
        /// <param name="navigationContext">ナビゲーション情報</param>
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            LogInfo("[画面]表示", nameof(OnNavigatedTo));

            base.OnNavigatedTo(navigationContext);

            // ダイアログ起動用行選択
            container.DataGridParameter.RowSelected = async (x) =>
            {
                try
                {
                    // A null row returns without touching isOpened.
                    if (x == null) return;

                    // Takes the first run of digits directly preceded by a non-digit. For example,
                    // "R012" gives "012" and then 12. "12" has no non-digit before its digits, so
                    // the match is empty, the parse fails and the handler returns silently.
                    if (!int.TryParse(Regex.Match(x.RecvNo, @"(?<=[^0-9]+)[0-9]+").Value, out int recvNo))
                    {
                        return;
                    }

                    // ToolNo follows the same rule; if either number fails to parse, no dialog
                    // opens.
                    if (!int.TryParse(Regex.Match(x.ToolNo, @"(?<=[^0-9]+)[0-9]+").Value, out int toolNo))
                    {
                        return;
                    }

                    // 2重起動防止
                    if (isOpened)
                    {
                        LogWarn("[押下]トルクチェック履歴表示ボタン：2重表示につきキャンセル", nameof(OnNavigatedTo));
                        return;
                    }
                    // Set before the await, so a second row selection made while the dialog is
                    // open hits the guard above.
                    isOpened = true;

                    // 遷移
                    await ShowSubDialog("ViewTorqueCheckHistory", recvNo, toolNo);
                }
                catch (Exception ex)
                {
                    LogError("[画面]表示失敗", ex, nameof(OnNavigatedTo));
                    await ShowInfo(string.Empty, FasteningManager.Resources.Properties.Resources.WaveDetailShowNg);
                }

                // Reached after the dialog closes or after the error message is shown. The early
                // returns above skip it, so a guarded call never releases a lock held by another
                // action.
                isOpened = false;
            };

            // The filter limits this handler to the main grid (Calibrate). Resets from the
            // dialog's grid (TorqueCheck) are ignored here.
            eventAggregator.GetEvent<PagingDataGridResetEvent>().Subscribe(PagingDataGridReset, x => x?.GridType == PageDataGridType.Calibrate);
        }

        /// <summary>
        /// 画面非表示時処理
        /// </summary>
        /// <param name="navigationContext">ナビゲーション情報</param>
        public override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            // Undoes OnNavigatedTo: clearing the row hook stops grid selections from opening
            // dialogs through this instance.
            LogInfo("[画面]終了", nameof(OnNavigatedFrom));

            // ダイアログ起動用行選択
            container.DataGridParameter.RowSelected = null;

            // Removes the handler added in OnNavigatedTo, so each visit holds a single
            // subscription.
            eventAggregator.GetEvent<PagingDataGridResetEvent>().Unsubscribe(PagingDataGridReset);
            eventAggregator.GetEvent<SideBarTreeChangedStopEvent>().Publish();

            base.OnNavigatedFrom(navigationContext);
        }

        /// <summary>
        /// データグリッドからのリセット要求処理
        /// </summary>
        /// <param name="param">更新情報</param>
        private void PagingDataGridReset(PagingDataGridResetParameter param)
        {
            // パラメータ保存
            if (param != null)
            {
                // A null param skips this block, and Count is then re-formatted from the stored
                // values.
                filterCount = param.FilterCount;
                dispCount.Value = param.DispCount;

                // pageIndex is the 1-based position of the page's first row. With 50 items per
                // page and CurrentPage 3 it is 50 * 3 - 49 = 101, and page 1 always gives 1.
                int itemCount = FasteningManager.Core.Extentions.GetItemsParPage(PageDataGridType.Calibrate);
                pageIndex = itemCount * param.CurrentPage - (itemCount - 1);
            }

            // タイトルはユーザーコントロール側
            Count.Value = string.Format(FasteningManager.Resources.Properties.Resources.CalibrationLblCount, filterCount, pageIndex, dispCount.Value);

            // Only the first reset after construction enters here. That is where isOpened, which
            // starts true, is released and the screen's actions become usable.
            if (isNavigate)
            {
                isNavigate = false;

                // 2重起動防止解除
                isOpened = false;
            }
        }

        /// <summary>
        /// タブ変更時処理
        /// </summary>
        private void TabChanged(TabItem tab)
        {
        }

        /// <summary>
        /// CSV出力ボタン押下
        /// </summary>
        private async void CsvOutput()
        {
            // There is no finally block, so each early return below clears isOpened itself before
            // leaving.
            LogInfo("[押下]CSV出力ボタン", nameof(CsvOutput));

            if (isOpened)
            {
                LogWarn("[押下]CSV出力ボタン：2重押下につきキャンセル", nameof(CsvOutput));
                return;
            }

            // 2重起動防止開始
            isOpened = true;

            // 確認ダイアログ
            var ret = await ShowQuestion(string.Empty, FasteningManager.Resources.Properties.Resources.CsvExecQuestion);
            if (ret != ButtonResult.OK)
            {
                LogInfo("[出力]キャンセル", nameof(CsvOutput));

                isOpened = false;
                return;
            }

            // ダイアログ表示
            var retDialog = await ShowSubDialog("ViewSelectCsvFormat");

            // The format dialog must return OK and a CsvFormat under the key "format" for the
            // export to continue; either failure releases the lock and returns.
            if (retDialog.Result != ButtonResult.OK)
            {
                LogInfo("[出力]キャンセル(フォーマット選択)", nameof(CsvOutput));

                isOpened = false;
                return;
            }

            if (!retDialog.Parameters.TryGetValue("format", out CsvFormat csvFormat))
            {
                LogWarn("[出力]フォーマット選択不正", nameof(CsvOutput));

                isOpened = false;
                return;
            }

            // save file dialog
            using (var fileDlg = new System.Windows.Forms.SaveFileDialog())
            {
                fileDlg.Title = FasteningManager.Resources.Properties.Resources.CsvFileDlgTitle;
                fileDlg.Filter = "CSV files|*.csv";
                fileDlg.AddExtension = true;

                if (System.Windows.Forms.DialogResult.OK != fileDlg.ShowDialog())
                {
                    LogInfo("[出力]キャンセル", nameof(CsvOutput));

                    isOpened = false;
                    return;
                }

                bool isOutput = false;
                try
                {
                    LogInfo("[出力]開始", nameof(CsvOutput));

                    // csv出力
                    calibrationService.Output(fileDlg.FileName, null, csvFormat);
                    // Reached only when Output returns without throwing; after an exception this
                    // stays false and the message below reports failure.
                    isOutput = true;

                    LogInfo("[出力]終了", nameof(CsvOutput));
                }
                catch (Exception ex)
                {
                    LogError("[出力]失敗", ex, nameof(CsvOutput));
                }

                // 完了通知
                await ShowInfo(string.Empty, isOutput ? FasteningManager.Resources.Properties.Resources.CsvExecComplete : FasteningManager.Resources.Properties.Resources.CsvExecNg);

                // 2重起動防止解除
                isOpened = false;
            }
        }
        /// <summary>
        /// データ取得ボタン押下
        /// </summary>
        private async Task DataCollect()
        {
            // Uses the same lock pattern as CsvOutput: a press while isOpened is set is logged and
            // ignored, and cancelling the question releases the lock.
            LogInfo("[押下]データ取得ボタン押下", nameof(DataCollect));

            // 2重起動防止
            if (isOpened)
            {
                LogWarn("[押下]データ取得ボタン：2重押下につきキャンセル", nameof(DataCollect));
                return;
            }
            isOpened = true;

            // 確認ダイアログ
            var ret = await ShowQuestion(string.Empty, FasteningManager.Resources.Properties.Resources.CollectionQuestion);
            if (ret != ButtonResult.OK)
            {
                LogInfo("[取得]キャンセル(確認)", nameof(DataCollect));
                LogInfo("[終了]データ取得ボタン押下", nameof(DataCollect));

                isOpened = false;
                return;
            }

            // UpdateLatest runs on a pool thread while the waiting dialog is shown. A failure is
            // logged and reported by snack bar inside the task.
            await ShowWaiting(Task.Run(() =>
            {
                bool result = false;
                try
                {
                    // データ取得
                    calibrationService.UpdateLatest();
                    result = true;
                }
                catch (Exception ex)
                {
                    LogError("[取得]校正履歴データ", ex, nameof(DataCollect));
                    eventAggregator.GetEvent<SnackBarMessageEvent>().Publish(FasteningManager.Resources.Properties.Resources.CollectionNg);
                }
                return result;
            }));

            // When the waiting dialog reports an abort, the lock is released and no recount or
            // completion message is published.
            if (DialogHost.isAbort)
            {
                isOpened = false;
                return;
            }

            // 件数再取得
            eventAggregator.GetEvent<PagingDataGridTotalRefreshEvent>().Publish(PageDataGridType.Calibrate);

            // 完了通知
            eventAggregator.GetEvent<SnackBarMessageEvent>().Publish(FasteningManager.Resources.Properties.Resources.CollectionComplete);
            LogInfo("[終了]データ取得ボタン押下", nameof(DataCollect));

            // Released only after the Calibrate grid recount and the completion message have been
            // published.
            isOpened = false;
        }
    }
}
