/*
 * Backs the error-history page. It mirrors the state of a paging data grid, reported through Prism
 * events: counts, page position and row selection. It also turns toolbar commands into dialogs and
 * grid events. Grid reset and check-change events update the count text, the select-all flag and
 * the checked list, and those values decide whether the CSV output and delete commands are
 * enabled. Every command handler shares the isOpened flag so only one dialog flow runs at a time,
 * and each exit path clears it again. Event handlers are subscribed on navigation to the page and
 * unsubscribed on navigation away.
 */
using FasteningManager.Core;
using FasteningManager.Core.Events;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Services.Interfaces;
using FasteningManager.Resources.Properties;
using Prism.Events;
using Prism.Regions;
using Prism.Services.Dialogs;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Forms;
using DialogResult = System.Windows.Forms.DialogResult;

namespace FasteningManager.Modules.WorkingHistory.ViewModels
{
    /// <summary>
    /// 作業履歴：異常履歴Viewクラス
    /// </summary>
    public class ViewErrorHistoryViewModel : RegionViewModelBase
    {
        /// <summary>
        /// データ収集サービス(DI)
        /// </summary>
        private readonly IDataCollectService dataCollectService;

        /// <summary>
        /// 更新ボタンコマンド
        /// </summary>
        public ReactiveCommand RefreshCommand { get; set; }

        /// <summary>
        /// フィルター設定ボタンコマンド
        /// </summary>
        public ReactiveCommand FilterSettingCommand { get; set; }

        /// <summary>
        /// CSV出力ボタンコマンド
        /// </summary>
        public ReactiveCommand CsvOutputCommand { get; set; }

        /// <summary>
        /// データ取得ボタンコマンド
        /// </summary>
        public ReactiveCommand DataCollectCommand { get; set; }

        /// <summary>
        /// データ削除ボタンコマンド
        /// </summary>
        public ReactiveCommand DataDeleteCommand  { get; set; }

        /// <summary>
        /// 件数表示文字列
        /// </summary>
        public ReactiveProperty<string> Count { get; set; }

        /// <summary>
        /// 全選択ON/OFF
        /// </summary>
        public ReactiveProperty<bool> IsAllChecked { get; set; }

        /// <summary>
        /// 行選択の有無
        /// </summary>
        public ReactiveProperty<bool> IsRowChecked { get; set; }

        /// <summary>
        /// 画面表示件数値
        /// </summary>
        private ReactiveProperty<int> dispCount { get; set; }

        /// <summary>
        /// 絞込全体件数値
        /// </summary>
        private int filterCount { get; set; }

        /// <summary>
        /// 先頭件数インデックス値
        /// </summary>
        private int pageIndex { get; set; }

        /// <summary>
        /// ページグリッドの更新方法
        /// </summary>
        private PagingGridRefreshType refreshType { get; set; }

        /// <summary>
        /// チェック済みリスト
        /// {画面区分, 機器区分, 作業順序}
        /// </summary>
        private ObservableCollection<PageGridCheckedInfo> checkedIdList { get; set; }

        /// <summary>
        /// データ取得ボタン活性/非活性
        /// </summary>
        private ReactiveProperty<bool> isCollectable { get; set; }

        /// <summary>
        /// Starts true, so each command handler refuses to run until PagingDataGridReset first
        /// clears it. After that it is true only while one command's dialog flow is in progress,
        /// which blocks a second press.
        /// </summary>
        private bool isOpened = true;
        /// <summary>
        /// True until the first grid reset event, which is the only place isOpened is released
        /// after construction.
        /// </summary>
        private bool isNavigate = true;

        /// <summary>
        /// Wires the reactive state: select-all changes go to the grid and IsRowChecked follows the
        /// checked list. The CSV output and delete commands are enabled when select-all is on with
        /// at least one displayed row, or when any row is checked. Example: IsAllChecked true with
        /// dispCount 0 and no checked rows leaves both disabled.
        /// </summary>
        public ViewErrorHistoryViewModel(
            IEventAggregator eventAggregator,
            IDataCollectService dataCollectService,
            IMaterialDesignDialogService dialogService,
            ILogger logger)
            : base(eventAggregator, dialogService, logger)
        {
            this.dataCollectService = dataCollectService;

            // コレクション初期化
            this.checkedIdList = new ObservableCollection<PageGridCheckedInfo>();

            // 件数表示部分
            this.Count = new ReactiveProperty<string>(string.Empty).AddTo(this.disposables);
            this.IsAllChecked = new ReactiveProperty<bool>(false).AddTo(this.disposables);
            // Each change of the select-all checkbox is published tagged with the ErrorLog grid
            // type, so a grid can tell the notice is meant for the error log.
            this.IsAllChecked.Subscribe(x => eventAggregator.GetEvent<PagingDataGridSelectAllFromViewEvent>().Publish(
                new SelectAllStatusFromView
                {
                    GridType = PageDataGridType.ErrorLog,
                    IsCheckedSelectAll = x,
                })).AddTo(this.disposables);
            // Re-evaluated on every change of checkedIdList, so it is true while the list holds
            // any entry and false once it is emptied. PagingDataGridReset also writes it directly.
            this.IsRowChecked = (from _ in this.checkedIdList.CollectionChangedAsObservable()
                                 select this.checkedIdList.Any()).ToReactiveProperty().AddTo(this.disposables);
            // Number of rows the grid reports as displayed. It feeds both command enablement and
            // the last number in the count text.
            this.dispCount = new ReactiveProperty<int>().AddTo(this.disposables);

            // データ取得ボタン活性/非活性
            this.isCollectable = new ReactiveProperty<bool>(true).AddTo(this.disposables);

            ////更新ボタンの押下
            this.RefreshCommand = new ReactiveCommand().WithSubscribe(this.Refresh).AddTo(this.disposables);

            ////フィルターボタンの押下
            this.FilterSettingCommand = new ReactiveCommand().WithSubscribe(this.FilterSetting).AddTo(this.disposables);

            ////csv出力ボタンの押下
            this.CsvOutputCommand = new IObservable<bool>[]
                {
                    IsAllChecked.CombineLatest(this.dispCount, (x, y) => x && y > 0),
                    this.IsRowChecked,
                }
                .CombineLatest(x => x.Any(y => y))
                .ToReactiveCommand()
                .WithSubscribe(this.CsvOutput).AddTo(this.disposables);

            ////データ取得ボタンの押下
            this.DataCollectCommand = this.isCollectable.ToReactiveCommand()
                .WithSubscribe(this.DataCollect).AddTo(this.disposables);

            ////データ削除ボタンの押下
            this.DataDeleteCommand = new IObservable<bool>[]
                {
                    IsAllChecked.CombineLatest(this.dispCount, (x, y) => x && y > 0),
                    this.IsRowChecked,
                }
                .CombineLatest(x => x.Any(y => y))
                .ToReactiveCommand()
                .WithSubscribe(this.DataDelete).AddTo(this.disposables);
        }

        /// <summary>
        /// 表示時に呼出されるメソッド
        /// </summary>
        /// <param name="navigationContext">ナビゲーションコンテキスト</param>
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            this.LogInfo("[画面]表示");

            base.OnNavigatedTo(navigationContext);

            // ページグリッドのリセットイベント
            this.eventAggregator.GetEvent<PagingDataGridResetEvent>()
                .Subscribe(this.PagingDataGridReset, x => x?.GridType == PageDataGridType.ErrorLog);

            // ページグリッドのチェック変更通知イベント
            this.eventAggregator.GetEvent<PagingDataGridCheckChangedEvent>().Subscribe(this.PagingDataGridCheckChanged);
            // Once an abort arrives, isCollectable becomes false and nothing in this class sets it
            // back to true, so the data collect command stays disabled. DbWatchEvent is published
            // only after these subscriptions exist, so any grid event raised in response is
            // already handled.
            this.eventAggregator.GetEvent<DataCollectAbortEvent>().Subscribe(this.DataCollectAborted);

            // 表示遷移時イベント実行
            this.eventAggregator.GetEvent<DbWatchEvent>().Publish();
        }

        /// <summary>
        /// 終了時に呼出されるメソッド
        /// </summary>
        /// <param name="navigationContext">ナビゲーションコンテキスト</param>
        public override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            this.LogInfo("[画面]終了");

            // ページグリッドのリセットイベント
            this.eventAggregator.GetEvent<PagingDataGridResetEvent>().Unsubscribe(this.PagingDataGridReset);

            // ページグリッドのチェック変更通知イベント
            this.eventAggregator.GetEvent<PagingDataGridCheckChangedEvent>().Unsubscribe(this.PagingDataGridCheckChanged);
            // Mirrors the three subscriptions made in OnNavigatedTo, so grid events raised while
            // another page is shown no longer change this page's state.
            this.eventAggregator.GetEvent<DataCollectAbortEvent>().Unsubscribe(this.DataCollectAborted);

            // サイドバーのノード変更通知イベント停止
            this.eventAggregator.GetEvent<SideBarTreeChangedStopEvent>().Publish();

            // 終了処理
            base.OnNavigatedFrom(navigationContext);
        }

        /// <summary>
        /// ページグリッドのリセットイベント
        /// </summary>
        /// <param name="param">ページグリッドリセットイベントのパラメータ</param>
        private void PagingDataGridReset(PagingDataGridResetParameter param)
        {
            // With a null parameter the previous counts, page index and refresh type are kept and
            // only the count text is rebuilt. IsRowChecked becomes false, because the lifted >
            // comparison of null with 0 yields false.
            if (param != null)
            {
                this.refreshType = param.RefreshType;
                this.filterCount = param.FilterCount;
                this.dispCount.Value = param.DispCount;

                // 先頭件数インデックス
                var pagesize = Extentions.GetItemsParPage(PageDataGridType.ErrorLog);
                // Converts the 1-based page number into the 1-based index of that page's first
                // row. Example: 50 items per page on page 3 gives 50 * 3 - 49 = 101.
                this.pageIndex = pagesize * param.CurrentPage - (pagesize - 1);
            }

            // "{0}件中 {1}～{2}件"
            this.Count.Value = string.Format(Resources.Properties.Resources.TighteningLblCount, this.filterCount, this.pageIndex, this.dispCount.Value);
            // When the refresh type is the enum's default value, select-all is cleared, and that
            // change is also published back to the grid through the IsAllChecked subscription.
            if (this.refreshType == default(PagingGridRefreshType))
            {
                this.IsAllChecked.Value = false;
            }

            // 選択行の有無
            this.IsRowChecked.Value = param?.SelectedCount > 0;

            // Only the first reset after construction releases isOpened, so the commands become
            // usable once the grid has reported its state.
            if (this.isNavigate)
            {
                this.isNavigate = false;
                // 初回表示時にダイアログが開いてしまう為、Constから移動
                this.isOpened = false;
            }
        }

        /// <summary>
        /// ページグリッドのチェック変更通知イベント
        /// </summary>
        /// <param name="checkedList">変更リスト</param>
        private void PagingDataGridCheckChanged(System.Collections.Generic.IEnumerable<PageGridCheckedInfo> checkedList)
        {
            // Replaces the whole list with the grid's latest snapshot; the resulting change
            // notifications recompute IsRowChecked. This handler is not filtered by grid type,
            // unlike the reset subscription.
            this.checkedIdList.Clear();
            this.checkedIdList.AddRange(checkedList);
        }

        /// <summary>
        /// データ取得アボートイベント
        /// </summary>
        private void DataCollectAborted()
        {
            // DataCollectCommand is built from this property, so setting it false disables the
            // data collect button.
            this.isCollectable.Value = false;
        }

        /// <summary>
        /// 更新ボタンの処理
        /// </summary>
        private void Refresh()
        {
            this.LogInfo("[押下]更新ボタン");

            // Same guard as every command handler: a press while another flow is open, or before
            // the first grid reset, is logged and ignored.
            if (this.isOpened)
            {
                this.LogWarn("[押下]更新ボタン：2重押下につきキャンセル");
                return;
            }

            // The flag is held around the publish, so any handler that runs synchronously during
            // it sees a flow in progress.
            this.isOpened = true;
            this.eventAggregator.GetEvent<PagingDataGridRefreshEvent>().Publish();
            this.isOpened = false;
        }

        /// <summary>
        /// フィルター設定ボタンの処理
        /// </summary>
        private async void FilterSetting()
        {
            this.LogInfo("[押下]フィルターボタン");

            if (this.isOpened)
            {
                this.LogWarn("[押下]フィルターボタン：2重押下につきキャンセル");
                return;
            }

            this.isOpened = true;

            // The current range is read from the ErrorStart and ErrorEnd configuration keys and
            // handed to the filter dialog, which reads it as param0.
            var prm = new FilterSettingParam
            {
                Start = Resources.Config.ConfigService.Current["ErrorStart"],
                End = Resources.Config.ConfigService.Current["ErrorEnd"],
            };
            var result = await this.ShowSubDialog(
                "ViewFilterSetting",
                prm);

            // Only OK changes the stored range. After saving, it notifies the side bar with a null
            // node and refreshes the grid. Any other result just releases the flag at the end.
            if (ButtonResult.OK == result.Result)
            {
                try
                {
                    result.Parameters.TryGetValue("Start", out string start);
                    // A missing or empty value is stored as an empty string. Otherwise the
                    // dialog's date text is parsed and saved as yyyy/MM/dd, and a parse failure
                    // goes to the catch below.
                    Resources.Config.ConfigService.Current["ErrorStart"] = string.IsNullOrEmpty(start) ? string.Empty : DateTime.Parse(start).ToString("yyyy/MM/dd");

                    result.Parameters.TryGetValue("End", out string end);
                    Resources.Config.ConfigService.Current["ErrorEnd"] = string.IsNullOrEmpty(end) ? string.Empty : DateTime.Parse(end).ToString("yyyy/MM/dd");
                }
                catch (Exception ex)
                {
                    this.LogWarn($"[変更]フィルター設定失敗…{ex.Message}");
                    this.isOpened = false;
                    // The flag is released before returning, because this path does not reach
                    // the reset below.
                    return;
                }

                // サイドバーのノード変更イベント通知
                this.eventAggregator.GetEvent<SideBarNodeChangedEvent>().Publish(null);

                // ページグリッドの更新イベント通知
                this.eventAggregator.GetEvent<PagingDataGridRefreshEvent>().Publish();
            }

            this.isOpened = false;
        }

        /// <summary>
        /// csv出力ボタンの処理
        /// </summary>
        private async void CsvOutput()
        {
            this.LogInfo("[押下]CSV出力ボタン");

            if (this.isOpened)
            {
                this.LogWarn("[押下]CSV出力ボタン：2重押下につきキャンセル");
                return;
            }

            // From here on every exit clears isOpened: the three cancel paths, the file dialog
            // cancel and the normal end.
            this.isOpened = true;

            // 実行しますか？
            var res = await this.ShowQuestion(
                string.Empty,
                Resources.Properties.Resources.CsvExecQuestion);
            if (ButtonResult.OK != res)
            {
                this.LogInfo("[出力]キャンセル(確認)");
                this.isOpened = false;
                return;
            }

            // フォーマット選択
            var resFormat = await this.ShowSubDialog(
                "ViewSelectCsvFormat");
            if (resFormat.Result != ButtonResult.OK)
            {
                this.LogInfo("[出力]キャンセル(フォーマット選択)");
                this.isOpened = false;
                return;
            }

            // The format dialog must hand back a CsvFormat under the key format; if TryGetValue
            // yields nothing, the output is abandoned.
            if (!resFormat.Parameters.TryGetValue("format", out CsvFormat format))
            {
                this.LogWarn("[出力]フォーマット選択不正");
                this.isOpened = false;
                return;
            }

            // ファイルダイヤログ
            using (var fileDlg = new SaveFileDialog())
            {
                fileDlg.Title = Resources.Properties.Resources.CsvFileDlgTitle;
                fileDlg.Filter = "CSV files|*.csv";
                fileDlg.AddExtension = true;
                // Cancelling the save dialog ends the flow. The using block disposes the dialog on
                // every path out of it.
                if (DialogResult.OK != fileDlg.ShowDialog())
                {
                    this.LogInfo("[出力]キャンセル");
                    this.isOpened = false;
                    return;
                }

                // With select-all on, null is passed instead of the checked rows; otherwise a new
                // list of the checked entries is passed. The grid type, output command, chosen
                // file name and format go along with it. Only an OK result is reported as success.
                var res2 = await this.ShowSubDialog(
                    "ViewDataManipulate",
                    PageDataGridType.ErrorLog,
                    PageDataGridCommand.Output,
                    this.IsAllChecked.Value == true ? null : this.checkedIdList.ToList(),
                    fileDlg.FileName,
                    format);

                // 処理が完了しました
                await this.ShowInfo(
                    string.Empty,
                    res2.Result == ButtonResult.OK ? Resources.Properties.Resources.CsvExecComplete
                                                   : Resources.Properties.Resources.CsvExecNg);
            }

            this.isOpened = false;
        }

        /// <summary>
        /// データ取得ボタンの処理
        /// </summary>
        private async void DataCollect()
        {
            this.LogInfo("[押下]データ取得ボタン");

            if (this.isOpened)
            {
                this.LogWarn("[押下]データ取得ボタン：2重押下につきキャンセル");
                return;
            }

            this.isOpened = true;

            // 実行しますか？
            var res = await this.ShowQuestion(
                string.Empty,
                Resources.Properties.Resources.CollectionQuestion);
            if (ButtonResult.OK != res)
            {
                this.LogInfo("[取得]キャンセル(確認)");
                this.isOpened = false;
                return;
            }

            // If the service is already collecting, the user is told and the flow stops before the
            // collect dialog opens.
            if (this.dataCollectService.IsRunning)
            {
                // データ収集中
                await this.ShowInfo(
                    string.Empty,
                    Resources.Properties.Resources.CollectionWarn);

                this.LogInfo("[取得]中断：データ収集中");
                this.isOpened = false;
                return;
            }

            // ダイアログ表示
            var temp = new System.Collections.Generic.List<DataCollectKind>()
            {
                DataCollectKind.ActionLog,
            };
            // Only the ActionLog kind is requested from the collect dialog.
            var res2 = await this.ShowSubDialog(
                "ViewDataCollect",
                temp);

            // An Abort result ends with no message and no grid refresh. Any other result shows the
            // CollectResult text returned by the dialog and then refreshes the grid.
            if (res2.Result == ButtonResult.Abort)
            {
                this.LogInfo("[取得]強制終了");
                this.isOpened = false;
                return;
            }

            res2.Parameters.TryGetValue("CollectResult", out string result);

            // 処理が完了しました
            await this.ShowInfo(
                string.Empty,
                result);

            // ページグリッドの更新イベント通知
            this.eventAggregator.GetEvent<PagingDataGridRefreshEvent>().Publish();

            this.isOpened = false;
        }

        /// <summary>
        /// データ削除ボタンの処理
        /// </summary>
        private async void DataDelete()
        {
            this.LogInfo("[押下]データ削除ボタン");

            if (this.isOpened)
            {
                this.LogWarn("[押下]データ削除ボタン：2重押下につきキャンセル");
                return;
            }

            // As with CSV output, select-all sends null instead of the checked list. Unlike
            // output, the grid refresh is published after the delete dialog whatever its result.
            this.isOpened = true;

            // 実行しますか？
            var res = await this.ShowQuestion(
                string.Empty,
                Resources.Properties.Resources.DeleteQuestion);
            if (ButtonResult.OK != res)
            {
                this.LogInfo("[削除]キャンセル(確認)");
                this.isOpened = false;
                return;
            }

            // 実行！
            var res2 = await this.ShowSubDialog(
                "ViewDataManipulate",
                PageDataGridType.ErrorLog,
                PageDataGridCommand.Delete,
                this.IsAllChecked.Value == true ? null : this.checkedIdList.ToList());

            // 処理が完了しました
            await this.ShowInfo(
                string.Empty,
                res2.Result == ButtonResult.OK ? Resources.Properties.Resources.DeleteComplete
                                               : Resources.Properties.Resources.DeleteNg);
            // ページグリッドの更新イベント通知
            this.eventAggregator.GetEvent<PagingDataGridRefreshEvent>().Publish();

            this.isOpened = false;
        }
    }
}
