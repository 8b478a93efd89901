/*
 * Drives the comparison screen's bar graph through Prism events. Choosing a tab picks a graph kind
 * and publishes it, and a change to either the selected receive or span publishes a refresh
 * request carrying both values. When a graph reports that it has loaded, a refresh is republished
 * only if its kind matches the current tab. Graph render start and end events open and close a
 * progress dialog on the UI dispatcher. The three event subscriptions are added on navigation to
 * the screen and removed on navigation away, so they act only while the view is shown.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using FasteningManager.Core.Events;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Resources.DialogHost;
using FasteningManager.Services.Interfaces;
using Prism.Events;
using Prism.Regions;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;

namespace FasteningManager.Modules.Analyze.ViewModels
{
    public class ViewAnalyzeCompareViewModel : RegionViewModelBase
    {
        public ReactivePropertySlim<TabItem> SelectedTab { get; set; }
        public ReactiveProperty<BarGraphRecv> SelectedRecv { get; private set; }
        public ReactiveProperty<BarGraphSpan> SelectedSpan { get; private set; }

        /// <summary>
        /// Kind for the current tab. TabChanged sets it and ChangeGraphKind compares against it; it
        /// keeps the enum default until a tab is first selected.
        /// </summary>
        private GraphKind graphKind;

        public ViewAnalyzeCompareViewModel(IEventAggregator eventAggregator, IMaterialDesignDialogService dialogService, ILogger logger)
            : base(eventAggregator, dialogService, logger)
        {
            SelectedTab = new ReactivePropertySlim<TabItem>().AddTo(disposables);
            SelectedRecv = new ReactiveProperty<BarGraphRecv>().AddTo(disposables);
            SelectedSpan = new ReactiveProperty<BarGraphSpan>().AddTo(disposables);
            // Each selection change refreshes with the other selection's current value, so a
            // refresh always carries both, either of which may still be null before it is first
            // chosen.
            SelectedRecv.Subscribe(x => Refresh(x, SelectedSpan.Value)).AddTo(disposables);
            SelectedSpan.Subscribe(x => Refresh(SelectedRecv.Value, x)).AddTo(disposables);
            // Null tab values, such as the initial one, are filtered out so TabChanged can read
            // tab.Name.
            SelectedTab.Where(x => x != null).Subscribe(TabChanged).AddTo(disposables);
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            LogInfo("[画面]開始", nameof(OnNavigatedTo));
            base.OnNavigatedTo(navigationContext);
            eventAggregator.GetEvent<LoadedGraphEvent>().Subscribe(ChangeGraphKind);
            eventAggregator.GetEvent<GraphVisibleStartEvent>().Subscribe(Rendering);
            eventAggregator.GetEvent<GraphVisibleEndEvent>().Subscribe(Rendered);
        }

        public override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            LogInfo("[画面]終了", nameof(OnNavigatedFrom));
            eventAggregator.GetEvent<LoadedGraphEvent>().Unsubscribe(ChangeGraphKind);
            eventAggregator.GetEvent<GraphVisibleStartEvent>().Unsubscribe(Rendering);
            eventAggregator.GetEvent<GraphVisibleEndEvent>().Unsubscribe(Rendered);
            base.OnNavigatedFrom(navigationContext);
        }

        private void TabChanged(TabItem tab)
        {
            //グラフ種別を取得する
            var enumMap = new[] 
            {
                new { Key = "NokGraph", Kind = GraphKind.NokBar },
                new { Key = "ReverseGraph", Kind = GraphKind.RevBar },
            };

            // First throws if the tab name matches neither key, so the view's tab names must be
            // exactly NokGraph or ReverseGraph.
            graphKind = enumMap.First(x => x.Key == tab.Name).Kind;

            LogInfo($"[画面]グラフ切替:{graphKind}", nameof(TabChanged));

            eventAggregator.GetEvent<InitGraphKindEvent>().Publish(graphKind);
        }


        private void Refresh(BarGraphRecv recvNo, BarGraphSpan span)
        {
            // The payload is an untyped two-element array, receive first and then span;
            // subscribers must unpack it in that order.
            eventAggregator.GetEvent<RefreshGraphEvent>().Publish(new object[] { recvNo, span });
        }

        private void ChangeGraphKind(GraphKind kind)
        {
            // LoadedGraphEvent may come from a graph of another kind; only the graph matching the
            // current tab triggers a refresh.
            if (kind != graphKind)
            {
                return;
            }

            Refresh(SelectedRecv.Value, SelectedSpan.Value);
        }

        private async void Rendering()
        {
            // Dispatcher.Invoke runs the lambda on the UI thread and returns the lambda's Task,
            // which is then awaited.
            await System.Windows.Application.Current.Dispatcher.Invoke(async () =>
            {
                return await ShowSubDialog(nameof(Views.ViewAnalyzing));
            });
        }

        private async void Rendered()
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // Closes the dialog currently on top of the DialogHost stack, which is expected to
                // be the one Rendering opened.
                CloseDialog(DialogHost.Current.Peek());
            });
        }
    }
}
