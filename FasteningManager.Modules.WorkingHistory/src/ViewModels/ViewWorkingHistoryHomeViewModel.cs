/*
 * Hosts the working history area. Selecting a tab navigates the home region to the monitor,
 * tightening history or error history view, and arriving at the area always opens the tightening
 * history view with its side tree and paged grid. SelectedTab feeds NavigateTabContents, which
 * looks up the tab's Name in a fixed table of region paths.
 */
using FasteningManager.Core;
using FasteningManager.Core.Logger;
using System;
using System.Collections.Generic;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Services.Interfaces;
using Prism.Events;
using Prism.Regions;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System.Linq;
using System.Windows.Controls;

namespace FasteningManager.Modules.WorkingHistory.ViewModels
{
    public class ViewWorkingHistoryHomeViewModel : RegionHomeViewModelBase
    {
        public ReactivePropertySlim<TabItem> SelectedTab { get; set; }

        public ViewWorkingHistoryHomeViewModel(IRegionManager regionManager,
            IEventAggregator eventAggregator,
            IMaterialDesignDialogService dialogService,
            ILogger logger)
            : base(eventAggregator, dialogService, regionManager, logger)
        {
            ChildRegions = new List<string>
            {
                RegionNames.WorkingHistoryHomeRegion
            };

            SelectedTab = new ReactivePropertySlim<TabItem>().AddTo(disposables);
            // ReactivePropertySlim emits its current value on subscribe, so this runs once with
            // null during construction and returns without navigating.
            SelectedTab.Subscribe(NavigateTabContents);
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            LogInfo("[画面]表示", nameof(OnNavigatedTo));
            // Navigates to the same path the "TighteningHistory" tab uses, whatever tab is
            // currently selected.
            base.OnNavigatedTo(navigationContext);

            // 初期画面：「締結履歴」
            NavigateView($"{RegionNames.WorkingHistoryHomeRegion}:ViewTighteningHistory/{RegionNames.TighteningHistorySideMenuRegion}:TreeSideBar/{RegionNames.TighteningHistoryGridRegion}:PagingDataGrid?{RegionParameterKeys.PageDataGridData}={PageDataGridType.Tightening}");
        }

        public override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            LogInfo("[画面]終了", nameof(OnNavigatedFrom));
            base.OnNavigatedFrom(navigationContext);
        }

        #region Private Method

        private void NavigateTabContents(TabItem item)
        {
            if (item == null)
            {
                return;
            }

            // Each entry pairs a TabItem Name with a region path. "TighteningHistory" and
            // "ErrorHistory" load a page view plus its side tree and paged grid, with
            // PageDataGridData set to Tightening or ErrorLog respectively.
            var args = new List<(string TabName, string NavigatePath)>()
            {
                ("WorkingMonitor"
                    , $"{RegionNames.WorkingHistoryHomeRegion}:ViewWorkingMonitor"),
                ("TighteningHistory"
                    , $"{RegionNames.WorkingHistoryHomeRegion}:ViewTighteningHistory/{RegionNames.TighteningHistorySideMenuRegion}:TreeSideBar/{RegionNames.TighteningHistoryGridRegion}:PagingDataGrid?{RegionParameterKeys.PageDataGridData}={PageDataGridType.Tightening}"),
                ("ErrorHistory"
                    , $"{RegionNames.WorkingHistoryHomeRegion}:ViewErrorHistory/{RegionNames.ErrorHistorySideMenuRegion}:TreeSideBar/{RegionNames.ErrorHistoryGridRegion}:PagingDataGrid?{RegionParameterKeys.PageDataGridData}={PageDataGridType.ErrorLog}")
            };

            // Matches on the tab's Name exactly; an unlisted name yields the default tuple, so
            // NavigateView receives a null path.
            var navigatePath = args.FirstOrDefault(x => x.TabName == item.Name);
            NavigateView(navigatePath.NavigatePath);
        }

        #endregion
    }
}
