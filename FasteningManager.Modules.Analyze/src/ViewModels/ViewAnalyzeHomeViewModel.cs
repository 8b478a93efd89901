/*
 * Hosts the analysis home screen and routes tab selections to child views in AnalyzeHomeTabRegion.
 * Each tab name maps to a nested navigation path that loads a screen view and then a GraphPlot
 * into that screen's graph region, with a GraphKind query parameter. Arriving at the screen always
 * opens the comparison view with the NOK bar graph first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Services.Interfaces;
using Prism.Events;
using Prism.Regions;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;

namespace FasteningManager.Modules.Analyze.ViewModels
{
    public class ViewAnalyzeHomeViewModel : RegionHomeViewModelBase
    {
        public ReactivePropertySlim<TabItem> SelectedTab { get; set; }

        public ViewAnalyzeHomeViewModel(IEventAggregator eventAggregator, IMaterialDesignDialogService dialogService, IRegionManager regionManager, ILogger logger)
            : base(eventAggregator, dialogService, regionManager, logger)
        {
            // Names the child region this home view manages; how it is handled is left to the base
            // class.
            ChildRegions = new List<string>
            {
                "AnalyzeHomeTabRegion"
            };

            SelectedTab = new ReactivePropertySlim<TabItem>().AddTo(disposables);
            // Every tab selection runs NavigateTabContents, including the initial null value.
            SelectedTab.Subscribe(NavigateTabContents);
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            base.OnNavigatedTo(navigationContext);
            // Same path as the AnalyzeCompare tab entry, so the compare view with GraphKind=NokBar
            // is the landing view.
            NavigateView($"AnalyzeHomeTabRegion:{nameof(Views.ViewAnalyzeCompare)}/AnalyzeCompareGraphRegion:GraphPlot?{nameof(GraphKind)}={GraphKind.NokBar}");
        }

        public override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            base.OnNavigatedFrom(navigationContext);
        }

        private void NavigateTabContents(TabItem item)
        {
            if (item == null)
            {
                return;
            }

            // Path format is region:view, a slash, then nested region:view and a query. For
            // example, the timeline tab puts ViewAnalyzeTimeline into AnalyzeHomeTabRegion and
            // GraphPlot with GraphKind=TrqLine into AnalyzeTimelineGraphRegion.
            var tabMap = new[]
            {
                new { TabName = "AnalyzeCompare", NavigatePath = $"AnalyzeHomeTabRegion:{nameof(Views.ViewAnalyzeCompare)}/AnalyzeCompareGraphRegion:GraphPlot?{nameof(GraphKind)}={GraphKind.NokBar}" },
                new { TabName = "AnalyzeTimeline", NavigatePath = $"AnalyzeHomeTabRegion:{nameof(Views.ViewAnalyzeTimeline)}/AnalyzeTimelineGraphRegion:GraphPlot?{nameof(GraphKind)}={GraphKind.TrqLine}" },
                new { TabName = "AnalyzeCycleTime", NavigatePath = $"AnalyzeHomeTabRegion:{nameof(Views.ViewAnalyzeCycleTime)}/AnalyzeCycleTimeGraphRegion:GraphPlot?{nameof(GraphKind)}={GraphKind.BatJobBar}" },
            };

            // FirstOrDefault returns null for an unmapped tab name, and reading NavigatePath on
            // the next line would then throw, so tab names must match the map.
            var navigate = tabMap.FirstOrDefault(x => x.TabName == item.Name);
            
            NavigateView(navigate.NavigatePath);
        }
    }
}
