/*
 * Drives a paged grid that can show tightening history, error history, calibration history or
 * torque-check history, and switches between them through SetMode. SetMode picks one row of a
 * settings table. It points the public Refresh, TotalRefresh, ChangedRefresh and Changed
 * delegates, the frozen column count, page size and column visibility at that mode, then
 * subscribes Changed to a Prism event. When that event arrives, the mode's handler sets filter
 * predicates and raw SQL filter text on the matching paging service. A refresh asks the service
 * for one page, copies it into the observable list the grid binds to, and publishes a reset event
 * with counts. Row checkbox changes are buffered, folded into a shared checked list and
 * republished, while the page navigation methods move CurrentPage and reload.
 */
using FasteningManager.Core;
using FasteningManager.Core.Events;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Resources.Config;
using FasteningManager.Resources.Properties;
using FasteningManager.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Reflection;
using System.Windows;
using Prism.Events;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using Messages = FasteningManager.Resources.Properties.Resources;

namespace FasteningManager.Modules.PagingDataGrid.ViewModels
{
    /// <summary>
    /// One instance serves one grid. The navigation methods return early while Refresh is null, so
    /// they do nothing until SetMode has run.
    /// </summary>
    internal class PageDataProxy : ViewModelBase
    {
        #region Fields

        /// <summary>
        /// Used both to subscribe to tree-change and torque-check-open events and to publish reset,
        /// check-changed and snack bar messages.
        /// </summary>
        private readonly IEventAggregator eventAggregator;

        /// <summary>
        /// Each mode talks to one of these services, mostly through IPagingDataService&lt;T&gt;
        /// casts. The code sets the filter and page size on the service and reads TotalPage,
        /// FilterCount and PageData back from it.
        /// </summary>
        private readonly ITtngHistoryService ttngHistoryService;
        private readonly IErrorHistoryService errorHistoryService;
        private readonly ICalibrationService calibrationService;
        private readonly ITorqueCheckService torqueCheckService;

        /// <summary>
        /// Backing list for PageData, cleared and refilled on every refresh. The check subscription
        /// and SelectAll cast its elements to IPageGridInfo, so every item put in must implement
        /// that interface.
        /// </summary>
        private readonly ObservableCollection<object> dispList;
        /// <summary>
        /// Rows ticked by the user, kept across checkbox events and published whole after each
        /// buffered batch. Every refresh clears it after SetItemSelector has read it, and SetMode
        /// clears it on a mode switch.
        /// </summary>
        private readonly List<PageGridCheckedInfo> checkedIdList;

        /// <summary>
        /// Current checkbox subscription. SetMode disposes the previous one before creating the
        /// next, so only one stream feeds checkedIdList at a time.
        /// </summary>
        private IDisposable checkEventDisposable;

        /// <summary>
        /// Mode chosen by the last SetMode call, copied into every reset event.
        /// </summary>
        private PageDataGridType gridType;

        /// <summary>
        /// Ticked tree nodes encoded as RecvNo * 10 + ToolNo, so receiver 3 tool 2 becomes 32. It
        /// is a deferred LINQ query, re-evaluated each time it is enumerated. The tightening and
        /// error-log handlers set it, and their refreshes hand it to the service as RecvTools.
        /// </summary>
        private IEnumerable<int> TreeSelector;

        #endregion Fields

        #region Properties

        // DataGrid表示用のリスト
        public ReadOnlyReactiveCollection<object> PageData { get; set; }

        //　表示しているページ番号
        public ReactiveProperty<int> CurrentPage { get; set; }

        //  1ページ当たりに表示するアイテム数
        public ReactiveProperty<int> ItemsPerPage { get; set; }

        //　表示しているリストの件数
        public int CurrentPageItems { get; private set; }

        // 総ページ数
        public ReactiveProperty<int> TotalPage { get; }

        public ReadOnlyReactiveProperty<bool> CanNext { get; }

        public ReadOnlyReactiveProperty<bool> CanPrevious { get; }
        public ReadOnlyReactiveProperty<bool> CanTop { get; }
        public ReadOnlyReactiveProperty<bool> CanLast { get; }

        // 凍結列
        public ReactiveProperty<int> FrozenColumnCount { get; }

        // 隠している列
        public Dictionary<string, ReactivePropertySlim<Visibility>> ColumnVisibilities { get; private set; }

        /// <summary>
        /// Refresh reloads the current page. TotalRefresh recounts pages and returns to page 1,
        /// except in torque-check mode, where both run the same method. ChangedRefresh asks the
        /// service to apply a changed filter and returns false when that fails.
        /// </summary>
        public Action Refresh { get; set; }
        public Action TotalRefresh { get; set; }
        public Func<bool> ChangedRefresh { get; set; }
        /// <summary>
        /// The Stop methods unsubscribe whatever this property holds when they run, so they remove
        /// the subscription only if it still refers to the delegate that was subscribed.
        /// </summary>
        public Action<IPageGridChangeContainer> Changed { get; set; }

        /// <summary>
        /// Mode-specific handler that updates checkedIdList for one row. It is null in calibration
        /// mode, so ticks there leave the list unchanged, although the list is still published.
        /// </summary>
        private Action<PageGridCheckedInfo, bool> OnRowCheckChanged { set; get; }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// Creates the page properties with CurrentPage 1 and TotalPage 0 and registers them in the
        /// base class's disposables. No mode is chosen and no event is subscribed until SetMode
        /// runs.
        /// </summary>
        public PageDataProxy(
            ITtngHistoryService ttngHistoryService, IErrorHistoryService errorHistoryService, ICalibrationService calibrationService, ITorqueCheckService torqueCheckService,
            int itemsPerPage, IEventAggregator eventAggregator, ILogger logger) : base (logger)
        {
            this.ttngHistoryService = ttngHistoryService;
            this.errorHistoryService = errorHistoryService;
            this.calibrationService = calibrationService;
            this.torqueCheckService = torqueCheckService;

            this.eventAggregator = eventAggregator;

            dispList = new ObservableCollection<object>();
            // PageData mirrors dispList as a read-only reactive collection, so every Clear and
            // AddRange on dispList reaches the grid.
            PageData = dispList.ToReadOnlyReactiveCollection().AddTo(disposables);

            checkedIdList = new List<PageGridCheckedInfo>();
            ColumnVisibilities = new Dictionary<string, ReactivePropertySlim<Visibility>>();

            CurrentPage = new ReactiveProperty<int>(1).AddTo(disposables);
            ItemsPerPage = new ReactiveProperty<int>(itemsPerPage).AddTo(disposables);
            TotalPage = new ReactiveProperty<int>(0).AddTo(disposables);

            // True while CurrentPage is below TotalPage. On page 3 of 5 it is true; on page 5 of 5
            // it is false.
            CanNext = CurrentPage.CombineLatest(TotalPage, (a, b) => a < b).ToReadOnlyReactiveProperty().AddTo(disposables);
            // CanPrevious and CanTop both test page 1. On page 1 both are false, and on page 2
            // both are true.
            CanPrevious = CurrentPage.Select(x => 1 < x).ToReadOnlyReactiveProperty().AddTo(disposables);
            CanTop = CurrentPage.Select(x => 1 != x).ToReadOnlyReactiveProperty().AddTo(disposables);
            // Tests for inequality. On page 2 of 7 it is true, so MoveToLastPage jumps to 7; on
            // page 7 of 7 it is false.
            CanLast = CurrentPage.CombineLatest(TotalPage, (a, b) => a != b).ToReadOnlyReactiveProperty().AddTo(disposables);

            // Stays 0 until SetMode sets 1 or 0 from the settings row.
            FrozenColumnCount = new ReactiveProperty<int>().AddTo(disposables);
        }

        #endregion Constructors

        #region PublicMethod

        /// <summary>
        /// Switches the grid to one data source. First throws InvalidOperationException when no row
        /// matches type. The steps run in order: delegates, frozen columns and page size are set
        /// first, the column map and checked list are reset, and the check subscription is
        /// replaced. Only then are the stop handler and Changed subscribed, so an incoming change
        /// event finds every delegate in place.
        /// </summary>
        public void SetMode(PageDataGridType type)
        {
            // Each anonymous row bundles the delegates for one mode. Only the tightening row gives
            // a DataType, so only that mode gets per-column visibility entries. The torque-check
            // row uses its own open and stop events instead of the tree events.
            var setting =
                new[]
                {
                    new
                    {
                        // ChangedEventSubs reads the Changed property when the lambda runs, not
                        // when the row is built. It therefore subscribes the handler that SetMode
                        // has already assigned by then.
                        Type = PageDataGridType.Tightening                  ,
                        DataType = typeof(TtngDispInfo)                     ,
                        ChangedEvent        = (Action<IPageGridChangeContainer>)(parameter => this.ChangedTtng(parameter))              ,
                        ChangedEventSubs    = (Action)(() => eventAggregator.GetEvent<SideBarTreeChangedEvent>().Subscribe(Changed))    ,
                        StopEvent           = (Action)(() => eventAggregator.GetEvent<SideBarTreeChangedStopEvent>().Subscribe(this.SideBarTreeChangedStop))    ,
                        Refresh = (Action)(() => this.RefreshTtng(PagingGridRefreshType.Paging))                                       ,
                        TotalRefresh = (Action)(() => this.RefreshTtng(PagingGridRefreshType.ItemChanged))                                     ,
                        ChangedRefresh = (Func<bool>)(() => this.ChangedRefreshTtng())                                                  ,
                        RowCheck = (Action<PageGridCheckedInfo, bool>)((checkedInfo, selected) =>  this.OnRowCheckChangedTtng(checkedInfo, selected))   ,
                        FixColumn = 1                                               ,
                    }       ,

                    new
                    {
                        Type = PageDataGridType.ErrorLog                            ,
                        DataType = (Type)null                                       ,
                        ChangedEvent        = (Action<IPageGridChangeContainer>)(parameter => this.ChangedErrLog(parameter))              ,
                        ChangedEventSubs    = (Action)(() => eventAggregator.GetEvent<SideBarTreeChangedEvent>().Subscribe(Changed))        ,
                        StopEvent           = (Action)(() => eventAggregator.GetEvent<SideBarTreeChangedStopEvent>().Subscribe(this.SideBarTreeChangedStop))    ,
                        Refresh = (Action)(() => this.RefreshErrLog(PagingGridRefreshType.Paging))                                       ,
                        TotalRefresh = (Action)(() => this.RefreshErrLog(PagingGridRefreshType.ItemChanged))                                     ,
                        ChangedRefresh = (Func<bool>)(() => this.ChangedRefreshErrLog())                                                  ,
                        RowCheck = (Action<PageGridCheckedInfo, bool>)((checkedInfo, selected) =>  this.OnRowCheckChangedErrlog(checkedInfo, selected)),
                        FixColumn = 1                                              ,
                    }       ,

                    new
                    {
                        Type = PageDataGridType.Calibrate                           ,
                        DataType = (Type)null                                       ,
                        ChangedEvent        = (Action<IPageGridChangeContainer>)(parameter => this.ChangedCalib(parameter))              ,
                        ChangedEventSubs    = (Action)(() => eventAggregator.GetEvent<SideBarTreeChangedEvent>().Subscribe(Changed))    ,
                        StopEvent           = (Action)(() => eventAggregator.GetEvent<SideBarTreeChangedStopEvent>().Subscribe(this.SideBarTreeChangedStop))    ,
                        Refresh = (Action)(() => this.RefreshCalib(PagingGridRefreshType.Paging))                                       ,
                        TotalRefresh = (Action)(() => this.RefreshCalib(PagingGridRefreshType.ItemChanged))                                     ,
                        ChangedRefresh = (Func<bool>)(() => this.ChangedRefreshCalib())                                                  ,
                        RowCheck = (Action<PageGridCheckedInfo, bool>)null  ,
                        FixColumn = 0                                               ,
                    }       ,

                    new
                    {
                        Type = PageDataGridType.TorqueCheck                         ,
                        DataType = (Type)null                                       ,
                        ChangedEvent        = (Action<IPageGridChangeContainer>)(parameter => this.ChangedTrqCheck(parameter))              ,
                        ChangedEventSubs    = (Action)(() => eventAggregator.GetEvent<TorqueCheckOpendEvent>().Subscribe(Changed))    ,
                        StopEvent           = (Action)(() => eventAggregator.GetEvent<TorqueCheckOpendStopEvent>().Subscribe(this.TorqueCheckOpendStop))    ,
                        Refresh = (Action)(() => this.RefreshTrqCheck())                                                                ,
                        TotalRefresh = (Action)(() => this.RefreshTrqCheck())                                                                ,
                        ChangedRefresh = (Func<bool>)(() => this.ChangedRefreshTrqCheck())                                                  ,
                        RowCheck = (Action<PageGridCheckedInfo, bool>)((checkedInfo, selected) =>  this.OnRowCheckChangedTrqCheck(checkedInfo, selected))   ,
                        FixColumn = 1       ,
                    }   ,
                }.First(x => x.Type == type);

            gridType = type;

            // The public delegates are replaced as a whole. A caller that stored an earlier
            // delegate keeps calling the previous mode's method.
            Refresh             = setting.Refresh;
            TotalRefresh        = setting.TotalRefresh;
            ChangedRefresh      = setting.ChangedRefresh;

            Changed             = setting.ChangedEvent;
            OnRowCheckChanged   = setting.RowCheck;

            // This is 1 for tightening, error log and torque check, and 0 for calibration.
            FrozenColumnCount.Value = setting.FixColumn;

            // Overrides the itemsPerPage constructor argument on every SetMode. Each Changed
            // handler later copies this value into the service's LimitParPage.
            ItemsPerPage.Value = type.GetItemsParPage();

            // Rebuilt from scratch so that a mode switch does not keep the previous type's
            // columns. Modes without a DataType leave the dictionary empty.
            ColumnVisibilities?.Clear();
            // Adds one Visible entry per public property of DataType, keyed by the property name.
            foreach (PropertyInfo p in setting.DataType?.GetProperties() ?? new PropertyInfo[0])
                ColumnVisibilities.Add(p.Name, new ReactivePropertySlim<Visibility>(Visibility.Visible).AddTo(disposables));

            // Forgets the previous mode's checks so that their Ids cannot re-tick rows from the
            // new source.
            checkedIdList.Clear();

            checkEventDisposable?.Dispose();
            // Watches IsSelected on every item in dispList and drops null values, so a row whose
            // checkbox value is null never reaches checkedIdList. Changes are gathered in 100 ms
            // windows and moved to the UI dispatcher. Empty windows, which Buffer emits on every
            // tick, are dropped, and each change becomes an Id, RecvNo and ToolNo record with its
            // bool.
            checkEventDisposable =
                dispList.ObserveElementObservableProperty(x => ((IPageGridInfo)x).IsSelected)
                    .Where(x => x.Value != null)
                    .Buffer(TimeSpan.FromMilliseconds(100))
                    .ObserveOnUIDispatcher()
                    .Where(x => x.Any())
                    .Select(x => x.Select(y => new { CheckedInfo = new PageGridCheckedInfo { Id = ((IPageGridInfo)y.Instance).Id, RecvNo = ((IPageGridInfo)y.Instance).RecvNo, ToolNo = ((IPageGridInfo)y.Instance).ToolNo }, Selected = y.Value.GetValueOrDefault() }))
                    .Subscribe(x =>
                    {
                        // Changes in a window are applied in order, so a tick followed by an
                        // untick of the same row within one window leaves it unticked. The list is
                        // published once per window, not once per row.
                        foreach (var j in x)
                            this.OnRowCheckChanged?.Invoke(j.CheckedInfo, j.Selected);

                        // Passes the list instance itself, the same object that later refreshes
                        // clear.
                        eventAggregator.GetEvent<PagingDataGridCheckChangedEvent>().Publish(checkedIdList);
                    })
                    .AddTo(disposables);

            // The stop handler is subscribed before Changed. When the stop event fires, it removes
            // both subscriptions, including its own.
            setting.StopEvent();
            setting.ChangedEventSubs();
        }

        /// <summary>
        /// Sets every row's IsSelected to value; null makes no change. Rows whose IsSelected is
        /// null are skipped and stay null. The change reaches checkedIdList only through the
        /// buffered subscription, at the end of the current 100 ms window.
        /// </summary>
        public void SelectAll(bool? value)
        {
            if (value == null) return;

            foreach (var pageGridInfo in dispList
                                            .Select(x => ((IPageGridInfo)x))
                                            .Where(x => x.IsSelected.Value != null))
            {
                pageGridInfo.IsSelected.Value = value.Value;
            }
        }

        /// <summary>
        /// Increments only when CanNext holds but calls Refresh either way. On page 5 of 5 the page
        /// stays 5 and is reloaded.
        /// </summary>
        public void MoveToNextPage()
        {
            if (Refresh == null) return;

            if (CanNext.Value) CurrentPage.Value += 1;
            Refresh();
        }

        /// <summary>
        /// From page 1 the page stays 1 and is reloaded.
        /// </summary>
        public void MoveToPreviousPage()
        {
            if (Refresh == null) return;

            if (CanPrevious.Value) CurrentPage.Value -= 1;
            Refresh();
        }

        /// <summary>
        /// Returns without reloading when page equals the current page. An out-of-range page such
        /// as 0 or TotalPage + 1 leaves CurrentPage unchanged but still reloads it.
        /// </summary>
        public void MoveToPage(int page)
        {
            if (Refresh == null) return;

            if (page == CurrentPage.Value) return;

            if (0 < page && page <= TotalPage.Value) CurrentPage.Value = page;
            Refresh();
        }

        /// <summary>
        /// On page 1 nothing changes except the reload.
        /// </summary>
        public void MoveToTopPage()
        {
            if (Refresh == null) return;

            if (CanTop.Value) CurrentPage.Value = 1;
            Refresh();
        }

        /// <summary>
        /// Sets CurrentPage to TotalPage whenever they differ, then reloads.
        /// </summary>
        public void MoveToLastPage()
        {
            if (Refresh == null) return;

            if (CanLast.Value) CurrentPage.Value = TotalPage.Value;
            Refresh();
        }

        #endregion PublicMethod

        #region Methods

        /// <summary>
        /// Removes the tree-change subscription for the current Changed delegate and then removes
        /// itself. After one stop event neither handler runs again until SetMode subscribes them
        /// anew.
        /// </summary>
        public void SideBarTreeChangedStop()
        {
            if (Changed != null)
            {
                eventAggregator.GetEvent<SideBarTreeChangedEvent>().Unsubscribe(Changed);
            }

            eventAggregator.GetEvent<SideBarTreeChangedStopEvent>().Unsubscribe(this.SideBarTreeChangedStop);
        }

        /// <summary>
        /// Same as SideBarTreeChangedStop, but for the torque-check open and stop events.
        /// </summary>
        public void TorqueCheckOpendStop()
        {
            if (Changed != null)
            {
                eventAggregator.GetEvent<TorqueCheckOpendEvent>().Unsubscribe(Changed);
            }

            eventAggregator.GetEvent<TorqueCheckOpendStopEvent>().Unsubscribe(this.TorqueCheckOpendStop);
        }

        #region For Tightenning Prev

        /// <summary>
        /// Rebuilds the tightening filters from a tree-change payload and ignores other payload
        /// types. It only configures the service; loading happens when ChangedRefresh and Refresh
        /// are called.
        /// </summary>
        private void ChangedTtng(IPageGridChangeContainer parameter)
        {
            if (!(parameter is SideBarTreeChangeStatus setting)) return;

            // Start and end come from config as date strings. Appending 00:00:00.000 and
            // 23:59:59.999 makes a start and end on the same day cover that whole day. An empty or
            // unparsable value opens that side with MinValue or MaxValue.
            string v1 = ConfigService.Current["TighteningStart"];
            string v2 = ConfigService.Current["TighteningEnd"];
            // TryParse uses the current culture, so the configured text must be in a form that
            // culture reads.
            DateTime minDate = string.IsNullOrEmpty(v1) || !DateTime.TryParse($"{v1} 00:00:00.000", out var m1) ? DateTime.MinValue : m1;
            DateTime maxDate = string.IsNullOrEmpty(v2) || !DateTime.TryParse($"{v2} 23:59:59.999", out var m2) ? DateTime.MaxValue : m2;

            // Stored so RefreshTtng can pass it on as RecvTools. It stays a deferred query over
            // setting.ChangeStatus.
            this.TreeSelector = this.TreeSelectSerializer(setting.ChangeStatus);

            // With no ticked node there is no restriction: every row passes, the SQL filter is
            // empty, and the date range is not applied either.
            if (!this.TreeSelector.Any())
            {
                ttngHistoryService.Filter = x => true;
                ttngHistoryService.RawSqlFilter = string.Empty;
            }
            else
            {
                // The in-memory filter and the SQL filter encode the same rule: the date lies
                // within the range and RecvNo * 10 + ToolNo is among the ticked keys. A row for
                // receiver 3 tool 2 passes only if 32 was ticked. The lambda reads the
                // TreeSelector field when it runs, so a later change handler's selector applies to
                // it.
                ttngHistoryService.Filter =
                    x =>
                        x.DateTime >= minDate && x.DateTime <= maxDate
                        && TreeSelector.Any(t => t == (x.RecvNo * 10) + x.ToolNo);

                ttngHistoryService.RawSqlFilter = CreateTtngRawSqlFilter(minDate, maxDate, TreeSelector);
            }

            ((IPagingDataService<TtngDispInfo>)ttngHistoryService).LimitParPage = this.ItemsPerPage.Value;
        }

        /// <summary>
        /// Asks the service to apply the filters that ChangedTtng set. Returns true on success. If
        /// Change throws, it logs the error, shows a snack bar message and returns false.
        /// </summary>
        private bool ChangedRefreshTtng()
        {
            try
            {
                ((IPagingDataService<TtngDispInfo>)ttngHistoryService).Change();
                return true;
            }
            catch (Exception ex)
            {
                LogError(
                    $"[更新]締付履歴データ", ex, nameof(ChangedRefreshTtng));

                SendSnackBarMsgQueue(Messages.TighteningRefreshNg);
                return false;
            }
        }

        /// <summary>
        /// Builds a WHERE clause as text: the date range formatted as yyyy-MM-dd HH:mm:ss, followed
        /// by the key list joined with commas. Keys 11 and 32 end the clause with AND (RecvNo * 10)
        /// + ToolNo IN (11,32). The format drops milliseconds, so an end of 23:59:59.999 becomes
        /// 23:59:59.
        /// </summary>
        private string CreateTtngRawSqlFilter(DateTime minDate, DateTime maxDate, IEnumerable<int> treeSelector)
        {
            // Any is checked first because Aggregate without a seed throws
            // InvalidOperationException on an empty sequence.
            string treetoolno = treeSelector.Any() ? ("AND (RecvNo * 10) + ToolNo IN ("
                                                + treeSelector.Select(x => x.ToString()).Aggregate((a, b) => $"{a},{b}")
                                                + ") ")
                                                : "AND (RecvNo * 10) + ToolNo = 00 ";

            // An open start or end still produces a bound, formatted from MinValue or MaxValue.
            return "WHERE ((DateTime >= '" + minDate.ToString("yyyy-MM-dd HH:mm:ss") + "') AND (DateTime <= '" + maxDate.ToString("yyyy-MM-dd HH:mm:ss") + "')) " + treetoolno;
        }

        /// <summary>
        /// With ItemChanged, the page count is re-read and the grid goes back to page 1. Paging keeps the
        /// current page.
        /// </summary>
        private void RefreshTtng(PagingGridRefreshType refreshType = PagingGridRefreshType.Paging)
        {
            try
            {
                if (refreshType == PagingGridRefreshType.ItemChanged)
                {
                    // A service count of 0 or less is shown as one page, so TotalPage is at least
                    // 1 afterwards and page 1 stays in range.
                    TotalPage.Value = 0 < ((IPagingDataService<TtngDispInfo>)ttngHistoryService).TotalPage ? ((IPagingDataService<TtngDispInfo>)ttngHistoryService).TotalPage : 1;
                    CurrentPage.Value = 1;
                }

                ((IPagingDataService<TtngDispInfo>)ttngHistoryService).Refresh(CurrentPage.Value);
                // SetItemSelector runs before checkedIdList is cleared. Rows on the new page that
                // match a remembered Id, RecvNo and ToolNo are therefore ticked again before the
                // list is emptied.
                this.SetItemSelector(((IPagingDataService<TtngDispInfo>)ttngHistoryService).PageData);

                this.checkedIdList.Clear();
                dispList.Clear();
                dispList.AddRange(((IPagingDataService<TtngDispInfo>)ttngHistoryService).PageData);

                // RecvTools receives the current tree keys only after a load has succeeded.
                ttngHistoryService.RecvTools = this.TreeSelector;

                // SelectedCount counts rows whose IsSelected is true and treats null as false.
                var resetGridParameter = new PagingDataGridResetParameter
                {
                    GridType = gridType,
                    RefreshType = refreshType,
                    FilterCount = ((IPagingDataService<TtngDispInfo>)ttngHistoryService).FilterCount,
                    DispCount = dispList.Count(),
                    SelectedCount = dispList.Count(x => ((IPageGridInfo)x).IsSelected.Value.GetValueOrDefault()),
                    CurrentPage = CurrentPage.Value,
                };

                eventAggregator.GetEvent<PagingDataGridResetEvent>().Publish(resetGridParameter);
            }
            catch(Exception ex)
            {
                // A failure in counting, loading or publishing is logged and shown as a snack bar
                // message instead of propagating. Depending on where it failed, dispList may still
                // hold the old page or be empty.
                LogError(
                    $"[更新]締付履歴データ", ex, nameof(RefreshTtng));

                SendSnackBarMsgQueue(Messages.TighteningRefreshNg);
            }
        }

        /// <summary>
        /// Ticking adds the row when no entry has the same Id. Unticking removes only entries that
        /// match Id, RecvNo and ToolNo together, and it is attempted only when some entry shares
        /// the Id.
        /// </summary>
        private void OnRowCheckChangedTtng(PageGridCheckedInfo checkedInfo, bool selected)
        {
            if (selected && checkedIdList.All(x => x.Id != checkedInfo.Id))
            {
                checkedIdList.Add(checkedInfo);
            }
            else if (!selected && checkedIdList.Any(x => x.Id == checkedInfo.Id))
            {
                checkedIdList.RemoveAll(
                    x =>
                        x.Id == checkedInfo.Id
                        && x.RecvNo == checkedInfo.RecvNo
                        && x.ToolNo == checkedInfo.ToolNo);
            }
        }

        #endregion For Tightenning Prev

        #region For Error Log

        /// <summary>
        /// Sets two filter pairs on the error service: one for receiver entries keyed by RecvNo *
        /// 10, and one for tool entries keyed by RecvNo * 10 + ToolNo. Like ChangedTtng, it only
        /// configures the service and loads nothing.
        /// </summary>
        private void ChangedErrLog(IPageGridChangeContainer parameter)
        {
            if (!(parameter is SideBarTreeChangeStatus setting)) return;

            string v1 = ConfigService.Current["ErrorStart"];

            string v2 = ConfigService.Current["ErrorEnd"];

            DateTime minDate = string.IsNullOrEmpty(v1) || !DateTime.TryParse($"{v1} 00:00:00.000", out var m1) ? DateTime.MinValue : m1;

            DateTime maxDate = string.IsNullOrEmpty(v2) || !DateTime.TryParse($"{v2} 23:59:59.999", out var m2) ? DateTime.MaxValue : m2;

            // Reduces the ticked nodes to receiver keys without duplicates. Ticking receiver 3
            // tools 1 and 2 gives the single key 30. Like TreeSelector, it is a deferred query.
            var recvSelector = setting.ChangeStatus.Where(x => x.IsSelect).Select(x => x.RecvNo * 10).Distinct();

            this.TreeSelector = this.TreeSelectSerializer(setting.ChangeStatus);

            // Both selectors come from the same ticked nodes, so they are empty together. In that
            // case all four filters are lifted, including the date range.
            if (!recvSelector.Any() && !this.TreeSelector.Any())
            {
                errorHistoryService.FilterRecv = x => true;
                errorHistoryService.FilterTool = x => true;
                errorHistoryService.RawSqlFilterRecv = string.Empty;
                errorHistoryService.RawSqlFilterTool = string.Empty;
            }
            else
            {
                // FilterRecv captures the local recvSelector, while FilterTool reads the
                // TreeSelector field each time it runs.
                errorHistoryService.FilterRecv =
                    x => x.DateTime >= minDate && x.DateTime <= maxDate
                        && recvSelector.Any(t => t == (x.RecvNo * 10));
                errorHistoryService.FilterTool =
                    x => x.DateTime >= minDate && x.DateTime <= maxDate
                        && TreeSelector.Any(t => t == (x.RecvNo * 10) + x.ToolNo);

                errorHistoryService.RawSqlFilterRecv = CreateRecvLogRawSqlFilter(minDate, maxDate, recvSelector);
                errorHistoryService.RawSqlFilterTool = CreateToolLogRawSqlFilter(minDate, maxDate, TreeSelector);
            }

            ((IPagingDataService<ToolErrorInfo>)errorHistoryService).LimitParPage = this.ItemsPerPage.Value;
        }

        /// <summary>
        /// Same contract as ChangedRefreshTtng, applied to the error history service and with the
        /// error-log snack bar message.
        /// </summary>
        private bool ChangedRefreshErrLog()
        {
            try
            {
                ((IPagingDataService<ToolErrorInfo>)errorHistoryService).Change();
                return true;
            }
            catch (Exception ex)
            {
                LogError(
                    $"[更新]エラー履歴データ", ex, nameof(ChangedRefreshErrLog));

                SendSnackBarMsgQueue(Messages.ErrorLogRefreshNg);
                return false;
            }
        }

        /// <summary>
        /// Same shape as the tightening clause but matches receiver keys only. Keys 10 and 30 give
        /// AND (RecvNo * 10) IN (10,30).
        /// </summary>
        private string CreateRecvLogRawSqlFilter(DateTime minDate, DateTime maxDate, IEnumerable<int> treeSelector)
        {
            string treetoolno = treeSelector.Any() ? ("AND (RecvNo * 10) IN ("
                                                + treeSelector.Select(x => x.ToString()).Aggregate((a, b) => $"{a},{b}")
                                                + ") ")
                                                : "AND (RecvNo * 10) = 00 ";

            return "WHERE ((DateTime >= '" + minDate.ToString("yyyy-MM-dd HH:mm:ss") + "') AND (DateTime <= '" + maxDate.ToString("yyyy-MM-dd HH:mm:ss") + "')) " + treetoolno;
        }

        /// <summary>
        /// For the same arguments this produces the same text as CreateTtngRawSqlFilter.
        /// </summary>
        private string CreateToolLogRawSqlFilter(DateTime minDate, DateTime maxDate, IEnumerable<int> treeSelector)
        {
            string treetoolno = treeSelector.Any() ? ("AND (RecvNo * 10) + ToolNo IN ("
                                                + treeSelector.Select(x => x.ToString()).Aggregate((a, b) => $"{a},{b}")
                                                + ") ")
                                                : "AND (RecvNo * 10) + ToolNo = 00 ";

            return "WHERE ((DateTime >= '" + minDate.ToString("yyyy-MM-dd HH:mm:ss") + "') AND (DateTime <= '" + maxDate.ToString("yyyy-MM-dd HH:mm:ss") + "')) " + treetoolno;
        }

        /// <summary>
        /// Runs the same sequence as RefreshTtng against the error history service. ItemChanged
        /// recounts pages, using at least 1, and returns to page 1. Then the page is loaded, rows
        /// are re-ticked, both lists are replaced, RecvTools is set and a reset event is published.
        /// </summary>
        private void RefreshErrLog(PagingGridRefreshType refreshType = PagingGridRefreshType.Paging)
        {
            try
            {
                if (refreshType == PagingGridRefreshType.ItemChanged)
                {
                    TotalPage.Value = 0 < ((IPagingDataService<ToolErrorInfo>)errorHistoryService).TotalPage ? ((IPagingDataService<ToolErrorInfo>)errorHistoryService).TotalPage : 1;
                    CurrentPage.Value = 1;
                }

                ((IPagingDataService<ToolErrorInfo>)errorHistoryService).Refresh(CurrentPage.Value);
                this.SetItemSelector(((IPagingDataService<ToolErrorInfo>)errorHistoryService).PageData);

                this.checkedIdList.Clear();
                dispList.Clear();
                dispList.AddRange(((IPagingDataService<ToolErrorInfo>)errorHistoryService).PageData);

                errorHistoryService.RecvTools = this.TreeSelector;

                var resetGridParameter = new PagingDataGridResetParameter
                {
                    GridType = gridType,
                    RefreshType = refreshType,
                    FilterCount = ((IPagingDataService<ToolErrorInfo>)errorHistoryService).FilterCount,
                    DispCount = dispList.Count(),
                    SelectedCount = dispList.Count(x => ((IPageGridInfo)x).IsSelected.Value.GetValueOrDefault()),
                    CurrentPage = CurrentPage.Value,
                };

                eventAggregator.GetEvent<PagingDataGridResetEvent>().Publish(resetGridParameter);
            }
            catch (Exception ex)
            {
                LogError(
                    $"[更新]エラー履歴データ", ex, nameof(RefreshErrLog));

                SendSnackBarMsgQueue(Messages.ErrorLogRefreshNg);
            }
        }

        /// <summary>
        /// Unlike the tightening handler, both the duplicate check on tick and the removal compare
        /// Id, RecvNo and ToolNo. The same Id under two tools is therefore kept as two entries.
        /// </summary>
        private void OnRowCheckChangedErrlog(PageGridCheckedInfo checkedInfo, bool selected)
        {
            if (selected && !checkedIdList.Any(x => x.Id == checkedInfo.Id && x.RecvNo == checkedInfo.RecvNo && x.ToolNo == checkedInfo.ToolNo))
            {
                checkedIdList.Add(checkedInfo);
            }
            else if (!selected && checkedIdList.Any(x => x.Id == checkedInfo.Id && x.RecvNo == checkedInfo.RecvNo && x.ToolNo == checkedInfo.ToolNo))
            {
                checkedIdList.RemoveAll(
                    x =>
                        x.Id == checkedInfo.Id
                        && x.RecvNo == checkedInfo.RecvNo
                        && x.ToolNo == checkedInfo.ToolNo);
            }
        }

        #endregion For Error Log

        #region For Calibration

        /// <summary>
        /// Calibration applies no date range. Unlike the other tree modes, it reloads at once with
        /// ItemChanged, so the page count and page 1 are refreshed as soon as the tree changes.
        /// With no ticked node the in-memory filter passes nothing, because Any over an empty
        /// selector is false.
        /// </summary>
        private void ChangedCalib(IPageGridChangeContainer parameter)
        {
            if (!(parameter is SideBarTreeChangeStatus setting)) return;

            // Kept local and not stored in TreeSelector, so RecvTools on other services is
            // unaffected.
            var treeSelector = this.TreeSelectSerializer(setting.ChangeStatus);

            calibrationService.Filter =
                x => treeSelector.Any(t => t == (x.RecvNo * 10) + x.ToolNo);

            calibrationService.RawSqlFilter = CreateCalibRawSqlFilter(treeSelector);
            ((IPagingDataService<CalibrationHistoryModel>)calibrationService).LimitParPage = this.ItemsPerPage.Value;

            this.RefreshCalib(PagingGridRefreshType.ItemChanged);
        }

        /// <summary>
        /// Nothing is left to apply because ChangedCalib has already reloaded, so this always
        /// reports success.
        /// </summary>
        private bool ChangedRefreshCalib()
        {
            return true;
        }

        /// <summary>
        /// Returns only the AND clause, with no WHERE or date range. Keys 11 and 32 give AND
        /// (RecvNo * 10) + ToolNo IN (11,32).
        /// </summary>
        private string CreateCalibRawSqlFilter(IEnumerable<int> treeSelector)
        {
            if (!treeSelector.Any()) return "AND (RecvNo * 10) + ToolNo = 00 ";

            return "AND (RecvNo * 10) + ToolNo IN ("
                        + treeSelector.Select(x => x.ToString()).Aggregate((a, b) => $"{a},{b}")
                        + ") ";
        }

        /// <summary>
        /// Runs the same load sequence as the other tree modes, but it does not touch RecvTools,
        /// and its reset event does not set RefreshType or SelectedCount.
        /// </summary>
        private void RefreshCalib(PagingGridRefreshType refreshType = PagingGridRefreshType.Paging)
        {
            try
            {
                if (refreshType == PagingGridRefreshType.ItemChanged)
                {
                    TotalPage.Value = 0 < ((IPagingDataService<CalibrationHistoryModel>)calibrationService).TotalPage ? ((IPagingDataService<CalibrationHistoryModel>)calibrationService).TotalPage : 1;
                    CurrentPage.Value = 1;
                }

                ((IPagingDataService<CalibrationHistoryModel>)calibrationService).Refresh(CurrentPage.Value);
                this.SetItemSelector(((IPagingDataService<CalibrationHistoryModel>)calibrationService).PageData);

                this.checkedIdList.Clear();
                dispList.Clear();
                dispList.AddRange(((IPagingDataService<CalibrationHistoryModel>)calibrationService).PageData);

                var resetGridParameter = new PagingDataGridResetParameter
                {
                    GridType = gridType,
                    FilterCount = ((IPagingDataService<CalibrationHistoryModel>)calibrationService).FilterCount,
                    DispCount = dispList.Count(),
                    CurrentPage = CurrentPage.Value,
                };

                eventAggregator.GetEvent<PagingDataGridResetEvent>().Publish(resetGridParameter);
            }
            catch (Exception ex)
            {
                LogError(
                    $"[更新]校正履歴データ", ex, nameof(RefreshCalib));

                SendSnackBarMsgQueue(Messages.CalibListRefreshNg);
            }
        }
        #endregion For Calibration

        #region For Torque Check
        /// <summary>
        /// Narrows torque-check history to the one receiver and tool from the open-status payload,
        /// ignoring other payload types. It then counts pages, goes to page 1, loads it, and hands
        /// RefreshTrqCheck to the service as its InputChanged callback.
        /// </summary>
        private void ChangedTrqCheck(IPageGridChangeContainer parameter)
        {
            if (!(parameter is TorqueCheckOpenStatus setting)) return;

            torqueCheckService.RecvNo = setting.ChangeStatus.RecvNo;
            torqueCheckService.ToolNo = setting.ChangeStatus.ToolNo;

            // The filter reads RecvNo and ToolNo from the service each time it runs, so later
            // changes to those service properties change what it matches.
            torqueCheckService.Filter =
                x => x.RecvNo == torqueCheckService.RecvNo && x.ToolNo == torqueCheckService.ToolNo;

            torqueCheckService.RawSqlFilter = CreateTorqueRawSqlFilter(torqueCheckService.RecvNo, torqueCheckService.ToolNo);
            ((IPagingDataService<TorqueCheckHistoryModel>)torqueCheckService).LimitParPage = this.ItemsPerPage.Value;

            TotalPage.Value = 0 < ((IPagingDataService<TorqueCheckHistoryModel>)torqueCheckService).TotalPage ? ((IPagingDataService<TorqueCheckHistoryModel>)torqueCheckService).TotalPage : 1;
            CurrentPage.Value = 1;

            this.RefreshTrqCheck();

            torqueCheckService.InputChanged = this.RefreshTrqCheck;
        }

        private bool ChangedRefreshTrqCheck()
        {
            return true;
        }

        /// <summary>
        /// Receiver 3 tool 2 gives WHERE RecvNo = '3' AND ToolNo = '2', with the numbers quoted.
        /// </summary>
        private string CreateTorqueRawSqlFilter(int recvNo, int toolNo) => $"WHERE RecvNo = '{recvNo}' AND ToolNo = '{toolNo}'";

        /// <summary>
        /// Serves as both Refresh and TotalRefresh in this mode. It recounts pages, using at least
        /// 1, on every call but never resets CurrentPage, and its reset event carries only the grid
        /// type.
        /// </summary>
        private void RefreshTrqCheck()
        {
            try
            {
                TotalPage.Value = 0 < ((IPagingDataService<TorqueCheckHistoryModel>)torqueCheckService).TotalPage ? ((IPagingDataService<TorqueCheckHistoryModel>)torqueCheckService).TotalPage : 1;

                ((IPagingDataService<TorqueCheckHistoryModel>)torqueCheckService).Refresh(CurrentPage.Value);
                this.SetItemSelector(((IPagingDataService<TorqueCheckHistoryModel>)torqueCheckService).PageData);

                this.checkedIdList.Clear();
                dispList.Clear();
                dispList.AddRange(((IPagingDataService<TorqueCheckHistoryModel>)torqueCheckService).PageData);

                var resetGridParameter = new PagingDataGridResetParameter
                {
                    GridType = gridType,
                };

                eventAggregator.GetEvent<PagingDataGridResetEvent>().Publish(resetGridParameter);
            }
            catch (Exception ex)
            {
                LogError(
                    $"[更新]トルクチェック履歴データ", ex, nameof(RefreshTrqCheck));

                SendSnackBarMsgQueue(Messages.TorqueCheckRefreshNg);
            }
        }

        /// <summary>
        /// Follows the same rule as the tightening handler: Id alone decides whether to add, and
        /// Id, RecvNo and ToolNo together decide what to remove.
        /// </summary>
        private void OnRowCheckChangedTrqCheck(PageGridCheckedInfo checkedInfo, bool selected)
        {
            if (selected && checkedIdList.All(x => x.Id != checkedInfo.Id))
            {
                checkedIdList.Add(checkedInfo);
            }
            else if (!selected && checkedIdList.Any(x => x.Id == checkedInfo.Id))
            {
                checkedIdList.RemoveAll(
                    x =>
                        x.Id == checkedInfo.Id
                        && x.RecvNo == checkedInfo.RecvNo
                        && x.ToolNo == checkedInfo.ToolNo);
            }
        }
        #endregion
        #endregion Methods

        #region Private Methods

        /// <summary>
        /// Encodes each ticked node as RecvNo * 10 + ToolNo, so receiver 2 tool 4 gives 24. The
        /// result is deferred and reflects treeStatus whenever it is enumerated. Duplicates are not
        /// removed.
        /// </summary>
        private IEnumerable<int> TreeSelectSerializer(IEnumerable<SideBarChangedParameter> treeStatus)
        {
            return
                treeStatus.Where(x => x.IsSelect)
                    .Select(x => (x.RecvNo * 10) + x.ToolNo);
        }

        /// <summary>
        /// Records the row count and re-ticks rows whose Id is in the checked list. The match is on
        /// Id, RecvNo and ToolNo together.
        /// </summary>
        private void SetItemSelector(IEnumerable<IPageGridInfo> pageData)
        {
            // Counts the rows the service returned for this page.
            this.CurrentPageItems = pageData.Count();

            foreach (var checkedId in this.checkedIdList)
            {
                // Looks the rows up in pageData before they are copied into dispList, so the tick
                // is already set when the grid receives them.
                var item = pageData.FirstOrDefault(x => x.Id == checkedId.Id && x.RecvNo == checkedId.RecvNo && x.ToolNo == checkedId.ToolNo);
                if (item != null) item.IsSelected.Value = true;
            }
        }

        /// <summary>
        /// SnackBarメッセージキューに送信
        /// </summary>
        /// <param name="parameter">送信する内容</param>
        private void SendSnackBarMsgQueue(object parameter)
        {
            this.eventAggregator.GetEvent<SnackBarMessageEvent>().Publish(parameter);
        }
        #endregion
    }
}
