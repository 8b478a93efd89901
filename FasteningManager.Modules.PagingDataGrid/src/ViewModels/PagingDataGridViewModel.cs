/*
 * Presents one page at a time of a data grid inside a Prism region, with all paging, data and
 * column state held by a PageDataProxy built in the constructor. The constructor turns the proxy's
 * observables into bindable properties and paging commands, and subscribes to event-aggregator
 * messages that feed back into proxy calls. OnNavigatedTo then sets the grid type from the
 * navigation parameter and passes it to the proxy. That type also decides which refresh and
 * select-all messages apply and which config key hides columns. OnNavigatedFrom removes the six
 * event subscriptions made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using FasteningManager.Core.Events;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Resources.Config;
using FasteningManager.Services.Interfaces;
using MaterialDesignThemes.Wpf;
using Prism.Events;
using Prism.Regions;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;

namespace FasteningManager.Modules.PagingDataGrid.ViewModels
{
    /// <summary>
    /// Every command, handler and property setter here forwards to the single proxy instance, so
    /// proxy state is shared by all of them; the static isPaging flag is shared by every instance
    /// of this class.
    /// </summary>
    public class PagingDataGridViewModel : RegionViewModelBase
    {
        #region メンバ変数

        // 表示種類
        private PageDataGridType type = PageDataGridType.None;

        // ページング機能代理者
        private readonly PageDataProxy proxy;
        #endregion

        #region プロパティ

        // ページング用コマンド
        public ReactiveCommand Next { get; }
        public ReactiveCommand Previous { get; }
        public ReactiveCommand Top { get; }
        public ReactiveCommand Last { get; }

        // 表示データ一覧
        public ReadOnlyReactiveCollection<object> DispList { get; }

        // 次ページ表示ページ数
        public ReadOnlyReactiveProperty<int> NextPage { get; }

        // 前ページ表示ページ数
        public ReadOnlyReactiveProperty<int> PrevPage { get; }

        // 選択ページ（アイテム一覧に表示する分のページ）
        public ReactiveProperty<int> SelectPage { get; set; }

        // 最大ページ
        public ReactiveProperty<int> TotalPage { get; set; }

        // 選択中のデータ一覧行
        public ReactiveProperty<IPageGridInfo> SelectedRow { get; set; }

        // 一覧の全選択
        public ReactiveProperty<bool?> IsAllItemSelected { get; set; }

        // 一覧の全選択（表示内で表示されている者）
        public ReactiveProperty<bool> IsCheckedAllSelectFromView { get; set; }

        // グリッド表示カラム
        public Dictionary<string, ReactivePropertySlim<Visibility>> ColumnVisibilities { get; private set; }

        // 列要望チェック
        public ReactiveProperty<bool> UseColumnVisibilityBinding { get; }

        // 列固定数
        public ReactiveProperty<int> FrozenColumnCount { get; }

        // データグリッドパラメータ
        private DataGridParameters dataGridParameter { get; set; }

        // エラーメッセージ
        public ReactiveProperty<SnackbarMessageQueue> SearchErrMsg { get; }

        // ページングボタン消灯用
        private static bool isPaging = false;
        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public PagingDataGridViewModel(AppDataContainer container,
                                       ITtngHistoryService ttngHistoryService,
                                       IErrorHistoryService errorHistoryService,
                                       ICalibrationService calibrationService,
                                       ITorqueCheckService torqueCheckService,
                                       IEventAggregator eventAggregator,
                                       IMaterialDesignDialogService dialogService,
                                       ILogger logger) : base(eventAggregator, dialogService, logger)
        {
            // ページング機能代理者作成
            this.proxy = new PageDataProxy(ttngHistoryService,
                                           errorHistoryService,
                                           calibrationService,
                                           torqueCheckService,
                                           100,
                                           eventAggregator,
                                           logger);

            // 初期設定
            this.dataGridParameter = GetInitialParameter(container);

            // 列固定数
            this.FrozenColumnCount = this.proxy.FrozenColumnCount;
            //
            // 選択行
            //
            this.SelectedRow = new ReactiveProperty<IPageGridInfo>().AddTo(disposables);
            // Only non-null rows reach the RowSelected callback, so clearing the selection is not
            // reported; with no callback set, the null-conditional call does nothing.
            this.SelectedRow.Where(x => x != null)
                            .Subscribe(x => { this.dataGridParameter.RowSelected?.Invoke(x); })
                            .AddTo(disposables);

            //
            // バインディング生成
            //
            // 表示リスト
            this.DispList = this.proxy.PageData
                                      .ToReadOnlyReactiveCollection()
                                      .AddTo(disposables);

            // 全選択はPage更新時か、個別設定が変更されたとき
            this.IsAllItemSelected = DispList.ObserveElementObservableProperty(x => ((IPageGridInfo)x).IsSelected)
                                             .Where(_ => this.DispList.Count == this.proxy.CurrentPageItems)
                                             .Select(_ =>
                                             {
                                                 // The tri-state is derived only when DispList.Count
                                                 // equals proxy.CurrentPageItems, so partial loads
                                                 // emit nothing. Rows whose IsSelected is null are
                                                 // ignored: true, true, null gives true; false, null
                                                 // gives false; true, false gives null. If every row
                                                 // is null, the first All is vacuously true and the
                                                 // result is true.
                                                 if (this.DispList.Select(x => (IPageGridInfo)x)
                                                                  .Where(x => x.IsSelected.Value.HasValue)
                                                                  .All(x => x.IsSelected.Value.Value))
                                                 {
                                                     return true;
                                                 }
                                                 else if (this.DispList.Select(x => (IPageGridInfo)x)
                                                                       .Where(x => x.IsSelected.Value.HasValue)
                                                                       .All(x => !x.IsSelected.Value.Value))
                                                 {
                                                     return false;
                                                 }

                                                 // A mix of checked and unchecked rows yields null,
                                                 // the indeterminate header checkbox state.
                                                 return (bool?)null;
                                             }).ToReactiveProperty();
            // Every value, derived or assigned, null included, goes to proxy.SelectAll. Writes
            // from RefreshAllSelect, OnTreeChanged and OnAllSelectChanged reach the proxy only
            // through this subscription.
            this.IsAllItemSelected.Subscribe(proxy.SelectAll)
                                  .AddTo(disposables);

            // 表示されている分の全選択
            this.IsCheckedAllSelectFromView = new ReactiveProperty<bool>(false).AddTo(disposables);
            // ReactiveProperty replays its current value on subscribe, so
            // OnAllSelectChanged(false) runs here at once and sets IsAllItemSelected to false
            // during construction.
            this.IsCheckedAllSelectFromView.Subscribe(this.OnAllSelectChanged)
                                           .AddTo(disposables);

            // 最大ページ
            this.TotalPage = this.proxy.TotalPage
                                       .ToReactiveProperty(0)
                                       .AddTo(disposables);

            //
            // ページングボタン複合コマンド
            //
            this.Next = this.proxy.CanNext
                                  .ToReactiveCommand()
                                  .WithSubscribe(() => OnPaging(this.proxy.MoveToNextPage))
                                  .AddTo(disposables);

            // Each paging command is enabled by the matching proxy Can* observable and runs the
            // parameterless OnPaging overload, which sets isPaging around the move.
            this.Previous = this.proxy.CanPrevious
                                      .ToReactiveCommand()
                                      .WithSubscribe(() => OnPaging(this.proxy.MoveToPreviousPage))
                                      .AddTo(disposables);

            this.Top = this.proxy.CanTop
                                 .ToReactiveCommand()
                                 .WithSubscribe(() => OnPaging(this.proxy.MoveToTopPage))
                                 .AddTo(disposables);

            this.Last = this.proxy.CanLast
                                  .ToReactiveCommand()
                                  .WithSubscribe(() => OnPaging(this.proxy.MoveToLastPage))
                                  .AddTo(disposables);

            // 選択行からページ送り
            // 現在設定しているページ
            this.SelectPage = this.proxy.CurrentPage.ToReactiveProperty(0).AddTo(disposables);
            // SelectPage follows proxy.CurrentPage and also drives MoveToPage. If CurrentPage
            // emits while a button's move is running, isPaging is true, so the int overload
            // returns instead of moving a second time. NextPage and PrevPage below only follow
            // pages from 1 to TotalPage: page 3 of 5 gives 4 and 2, and page 0 leaves them at
            // their seeds of 2 and 0.
            this.SelectPage.Subscribe(x =>
                                      {
                                          // The value is not range-checked here, so the initial 0
                                          // replayed on subscribe goes straight to
                                          // proxy.MoveToPage during construction.
                                          this.OnPaging(this.proxy.MoveToPage, x);
                                      })
                           .AddTo(disposables);

            // 次ページまであるか取得
            this.NextPage = this.SelectPage.Where(x => x > 0)
                                           .Where(x => x <= this.TotalPage.Value)
                                           .Select(x => x + 1)
                                           .ToReadOnlyReactiveProperty(2)
                                           .AddTo(disposables);

            //  前ページまであるか取得
            this.PrevPage = this.SelectPage.Where(x => x > 0)
                                           .Where(x => x <= this.TotalPage.Value)
                                           .Select(x => x - 1)
                                           .ToReadOnlyReactiveProperty(0)
                                           .AddTo(disposables);

            //
            // 列設定
            //
            // 列設定バインディング用
            this.ColumnVisibilities = this.proxy.ColumnVisibilities;

            // 表示設定してなければfalse
            this.UseColumnVisibilityBinding = new ReactiveProperty<bool>(this.ColumnVisibilities.Any()).AddTo(disposables);
            //
            // snackBar
            //
            SearchErrMsg = new ReactiveProperty<SnackbarMessageQueue>(new SnackbarMessageQueue()).AddTo(disposables);

            //
            // PubSub登録
            //
            // 列見える化
            this.eventAggregator.GetEvent<PagingDataGridHideColumnEvent>()
                                .Subscribe(OnHideColumnChanged);

            // 全体更新
            // SystemSetting
            this.eventAggregator.GetEvent<PagingDataGridTotalRefreshEvent>()
                                .Subscribe(this.OnTotalRefresh, param => param == this.type || param == PageDataGridType.None);

            // SearchError
            this.eventAggregator.GetEvent<PagingDataGridSnackbarMsgEvent>()
                                .Subscribe(OnSnackbarEnqueue);

            // TreeChanged
            this.eventAggregator.GetEvent<SideBarTreeChangedEvent>()
                                .Subscribe(this.OnTreeChanged);

            // ページ中の全選択
            this.eventAggregator.GetEvent<PagingDataGridSelectAllFromViewEvent>()
                                .Subscribe(OnAllSelectChangedFromView);
            // ページ再描画
            this.eventAggregator.GetEvent<PagingDataGridRefreshEvent>()
                                .Subscribe(this.ChangedRefresh);
        }
        #endregion

        #region 内部メソッド
        /// <summary>
        /// 画面Navigate時の処理
        /// </summary>
        /// <param name="navigationContext"></param>
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            this.LogInfo("[画面]表示");
            base.OnNavigatedTo(navigationContext);

            // A missing "PageDataGridData" key gives a default KeyValuePair whose Value is null;
            // the string cast accepts null and TryParse then fails, so the type becomes None.
            var regionManagerRegionName = (string)navigationContext.Parameters.FirstOrDefault(x => x.Key == "PageDataGridData").Value;
            this.type = Enum.TryParse(regionManagerRegionName, out PageDataGridType pageType) ? pageType : PageDataGridType.None;

            // The type must be set before SetColumnHide runs, because that method looks up its
            // config key by this.type. The refresh filter and OnAllSelectChangedFromView also read
            // the field when a message arrives.
            this.proxy.SetMode(type);

            // 列の表示設定を行うかチェック
            this.UseColumnVisibilityBinding.Value = this.ColumnVisibilities.Any();
            // The dictionary is checked again here rather than trusting the constructor's value,
            // so entries present only after SetMode still enable column binding.
            if (this.UseColumnVisibilityBinding.Value)
            {
                this.SetColumnHide();
            }
        }

        /// <summary>
        /// 画面Navigate終了時の処理
        /// </summary>
        /// <param name="navigationContext"></param>
        public override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            this.LogInfo("[画面]終了");

            // These six calls match, handler for handler, the six subscriptions made in the
            // constructor; OnNavigatedTo does not subscribe again.
            this.eventAggregator.GetEvent<PagingDataGridHideColumnEvent>()
                                .Unsubscribe(OnHideColumnChanged);

            this.eventAggregator.GetEvent<PagingDataGridTotalRefreshEvent>()
                                .Unsubscribe(this.OnTotalRefresh);

            this.eventAggregator.GetEvent<PagingDataGridSnackbarMsgEvent>()
                                .Unsubscribe(OnSnackbarEnqueue);

            this.eventAggregator.GetEvent<SideBarTreeChangedEvent>()
                                .Unsubscribe(this.OnTreeChanged);

            this.eventAggregator.GetEvent<PagingDataGridSelectAllFromViewEvent>()
                                .Unsubscribe(OnAllSelectChangedFromView);

            this.eventAggregator.GetEvent<PagingDataGridRefreshEvent>()
                                .Unsubscribe(this.ChangedRefresh);

            base.OnNavigatedFrom(navigationContext);
        }

        /// <summary>
        /// 初期値取得
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        protected virtual DataGridParameters GetInitialParameter(AppDataContainer container) => container.DataGridParameter;
        #endregion

        #region ハンドルメソッド
        /// <summary>
        /// 再描画処理
        /// </summary>
        private async void ChangedRefresh()
        {
            // The DateTime start and the subtraction in the End log give a TimeSpan used only for
            // the timing message.
            var sw = DateTime.Now;
            this.LogDebug($"[計測]***表示更新Start***");

            bool result = false;
            // The proxy refresh runs on a thread-pool thread while ShowWaiting is awaited. Its
            // outcome comes back through the captured result variable, because the lambda itself
            // always returns true.
            await this.ShowWaiting(Task.Run(() =>
            {
                result = proxy.ChangedRefresh();
                return true;
            }));
            // TotalRefresh runs after the await, and only when ChangedRefresh reported true.
            if (result)
            {
                proxy.TotalRefresh();
            }
            this.LogDebug($"[計測]***表示更新End（{DateTime.Now - sw}）***");
        }

        /// <summary>
        /// ページボタン押下処理
        /// </summary>
        /// <param name="paging"></param>
        private void OnPaging(Action paging)
        {
            if (paging == null) return;
            // isPaging is set before the move so that the int overload, reached through
            // SelectPage, skips re-entry while the button action runs.
            isPaging = true;
            var sw = DateTime.Now;
            this.LogDebug($"[計測]***ページ更新Start***");
            // ページ更新
            paging();
            // The select-all state is applied again after the page changes, so the new page's rows
            // get the view-level selection.
            this.RefreshAllSelect();
            this.LogDebug($"[計測]***ページ更新End（{DateTime.Now - sw}）***");
            // Since the flag is static, this reset also applies to every other instance of this
            // view model.
            isPaging = false;
        }

        /// <summary>
        /// ページボタン押下処理
        /// </summary>
        /// <param name="paging"></param>
        private void OnPaging(Action<int> paging, int page)
        {
            // Unlike the button overload, this one never sets isPaging; it only refuses to run
            // while a button move is in progress.
            if (paging == null || isPaging) return;

            var sw = DateTime.Now;
            this.LogDebug($"[計測]***ページ更新Start***");
            // ページ更新
            paging(page);
            // RefreshAllSelect acts only when the view's select-all checkbox is on, and leaves
            // selection unchanged otherwise.
            this.RefreshAllSelect();
            this.LogDebug($"[計測]***ページ更新End（{DateTime.Now - sw}）***");
        }

        /// <summary>
        /// 全チェック変更されたときに全チェック状態再更新
        /// </summary>
        private void RefreshAllSelect()
        {
            if (this.IsCheckedAllSelectFromView.Value)
            {
                // ReactiveProperty skips notifying when a value is assigned again unchanged.
                // Setting false then true therefore forces two SelectAll calls on the proxy, even
                // when the property was already true.
                this.IsAllItemSelected.Value = false;
                this.IsAllItemSelected.Value = true;
            }
        }

        /// <summary>
        /// 全体更新イベントハンドル
        /// </summary>
        /// <param name="gridType"></param>
        private void OnTotalRefresh(PageDataGridType gridType)
        {
            // The event filter has already accepted only this grid's type or None, so gridType is
            // not examined here.
            this.OnSystemSettingChanged();
        }

        /// <summary>
        /// システム設定変更時ハンドル
        /// </summary>
        private void OnSystemSettingChanged()
        {
            this.proxy.TotalRefresh();
        }

        /// <summary>
        /// SnackbarMessage変更時ハンドル
        /// </summary>
        /// <param name="msg"></param>
        private void OnSnackbarEnqueue(string msg)
        {
            // The message is queued on the single SnackbarMessageQueue created in the constructor,
            // which the view displays.
            SearchErrMsg.Value.Enqueue(msg);
        }

        /// <summary>
        /// 表示列見える化ハンドル
        /// </summary>
        private void OnHideColumnChanged()
        {
            // Same guard as in OnNavigatedTo: only a grid with column bindings hides columns.
            if (!this.UseColumnVisibilityBinding.Value)
            {
                return;
            }
            // Column visibility is recomputed from configuration on each message, not toggled.
            this.SetColumnHide();
        }

        /// <summary>
        /// ツリー選択状態変更
        /// </summary>
        /// <param name="treeStatus"></param>
        private void OnTreeChanged(SideBarTreeChangeStatus treeStatus)
        {
            // When no tree entry is selected, including an empty ChangeStatus where All is true,
            // every item is deselected. A selection in the tree never turns select-all on.
            if (treeStatus.ChangeStatus.All(x => !x.IsSelect))
            {
                this.IsAllItemSelected.Value = false;
            }
        }

        /// <summary>
        /// 表示分全チェック変更
        /// </summary>
        /// <param name="status"></param>
        private void OnAllSelectChangedFromView(SelectAllStatusFromView status)
        {
            // Select-all messages are broadcast to every grid instance; only the one whose type
            // matches applies the change.
            if (this.type != status.GridType)
            {
                return;
            }
            this.IsCheckedAllSelectFromView.Value = status.IsCheckedSelectAll;
        }

        /// <summary>
        /// 全チェック変更
        /// </summary>
        private void OnAllSelectChanged(bool check)
        {
            // The view checkbox value passes through IsAllItemSelected to reach proxy.SelectAll.
            this.IsAllItemSelected.Value = check;
        }

        /// <summary>
        /// 表示列見える化
        /// </summary>
        private void SetColumnHide()
        {
            // Only Tightening has a config key here. First throws for any other type, so callers
            // must reach this method only for a grid that has column bindings.
            var flags = new[]
            {
                new { Type = PageDataGridType.Tightening, Key = "TighteningItem" }
            };

            var flag = flags.First(x => x.Type == this.type);
            // The config value is comma-separated and empty entries are dropped, but names are not
            // trimmed, so " B" would not match a key "B".
            var cfgHideColumns = ConfigService.Current[flag.Key].Split(",", StringSplitOptions.RemoveEmptyEntries);
            foreach (var item in cfgHideColumns)
            {
                // Each configured name must be a key of ColumnVisibilities; an unknown name makes
                // the indexer throw KeyNotFoundException.
                this.ColumnVisibilities[item].Value = Visibility.Collapsed;
            }
            // Every column not named in the config is shown again, so the result is a full reset.
            // For example, keys A, B, C with config "A,C" leave A and C collapsed and B visible.
            foreach (var item in this.ColumnVisibilities.Where(x => cfgHideColumns.All(y => x.Key != y)))
            {
                item.Value.Value = Visibility.Visible;
            }
        }
        #endregion
    }
}
