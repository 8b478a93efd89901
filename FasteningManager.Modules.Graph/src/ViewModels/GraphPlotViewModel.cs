/*
 * Drives a graph view through an injected graph data service. On navigation it reads a GraphKind
 * parameter, initializes the service, subscribes to refresh, latest-refresh, kind-change and
 * cancel events, and announces readiness with LoadedGraphEvent. Each refresh runs on a background
 * task that sets the shared GraphParameter's Command to Clear, lets the service fill it, then sets
 * Rendar. Every path ends by pulsing SetRefresh and clearing WaitingMessage. Cancel waits for the
 * tracked tasks before resetting the chart, and the subscriptions are removed when navigating
 * away.
 */
using FasteningManager.Core.Events;
using FasteningManager.Core.Exceptions;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Resources.Properties;
using FasteningManager.Services.Interfaces;
using Prism.Events;
using Prism.Regions;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FasteningManager.Modules.Graph.ViewModels
{
    using Resources = FasteningManager.Resources.Properties.Resources;

    public class GraphPlotViewModel : RegionViewModelBase
    {
        /// <summary>
        /// Receives the graph kind and the shared GraphParameter; every handler here hands its data
        /// work to this service.
        /// </summary>
        readonly IGraphDataService graphDataService;

        /// <summary>
        /// Tasks started by Refresh and RefreshLatest, kept so OnCancel can wait for them to
        /// finish.
        /// </summary>
        List<Task> runTask = new List<Task>();
        /// <summary>
        /// While true, a finishing Refresh skips GraphVisibleEndEvent, so the cancel path's
        /// GraphVisibleCanceledEvent closes the visible state instead.
        /// </summary>
        bool iscanceling;

        /// <summary>
        /// The Value object is never replaced here, only mutated and passed to the service, so the
        /// property itself raises no change for those updates.
        /// </summary>
        public ReactiveProperty<GraphParameter> GraphParameter { get; private set; }
        /// <summary>
        /// Set false then true so a change notification fires even when the value is already true,
        /// since a ReactiveProperty by default only notifies on a changed value.
        /// </summary>
        public ReactiveProperty<bool> SetRefresh { get; set; }
        public ReactiveProperty<string> WaitingMessage { get; set; }

        public GraphPlotViewModel(IGraphDataService graphDataService, IEventAggregator eventAggregator, IMaterialDesignDialogService dialogService, ILogger logger)
            : base(eventAggregator, dialogService, logger)
        {
            this.graphDataService = graphDataService;

            GraphParameter = new ReactiveProperty<GraphParameter>(new GraphParameter()).AddTo(disposables);
            SetRefresh = new ReactiveProperty<bool>(false).AddTo(disposables);
            WaitingMessage = new ReactiveProperty<string>().AddTo(disposables);
        }

        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            LogInfo("[グラフ]開始", nameof(OnNavigatedTo));
            base.OnNavigatedTo(navigationContext);

            // A missing key gives a null string and an unparseable one such as "abc" fails
            // TryParse; both fall back to (GraphKind)0.
            var graphKind = (GraphKind)(Enum.TryParse((string)navigationContext.Parameters.FirstOrDefault(x => x.Key == "GraphKind").Value, out GraphKind data) ? (int)data : 0);

            LogWarn($"[グラフ]種別:{graphKind}", nameof(OnNavigatedTo));

            // Runs before the subscriptions and before LoadedGraphEvent, so listeners see an
            // initialized service.
            Initialize(graphKind);

            //描画
            this.eventAggregator.GetEvent<RefreshGraphEvent>().Subscribe(Refresh);
            //現行作業反映
            this.eventAggregator.GetEvent<RefreshLatestGraphEvent>().Subscribe(RefreshLatest);
            this.eventAggregator.GetEvent<InitGraphKindEvent>().Subscribe(OnGraphKindChanged);
            //キャンセル要求
            this.eventAggregator.GetEvent<GraphVisibleCancelEvent>().Subscribe(OnCancel);

            //読み込み完了し情報を返す
            this.eventAggregator.GetEvent<LoadedGraphEvent>().Publish(graphKind);
        }

        public override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            base.OnNavigatedFrom(navigationContext);

            // Each Unsubscribe mirrors a Subscribe in OnNavigatedTo; without it this instance
            // would keep handling graph events after leaving the view.
            this.eventAggregator.GetEvent<RefreshGraphEvent>().Unsubscribe(Refresh);
            this.eventAggregator.GetEvent<RefreshLatestGraphEvent>().Unsubscribe(RefreshLatest);
            this.eventAggregator.GetEvent<InitGraphKindEvent>().Unsubscribe(OnGraphKindChanged);
            this.eventAggregator.GetEvent<GraphVisibleCancelEvent>().Unsubscribe(OnCancel);

            LogInfo("[グラフ]終了", nameof(OnNavigatedFrom));
        }

        private void Initialize(GraphKind graphKind)
        {
            // The kind is set before Init, which receives the same GraphParameter instance the
            // refresh handlers later pass on.
            graphDataService.SetGraphKind(graphKind);
            graphDataService.Init(GraphParameter.Value);
        }

        private void OnGraphKindChanged(GraphKind kind)
        {
            Initialize(kind);
            // Republished as on first navigation, so listeners react to a kind change the same way
            // as to a fresh load.
            eventAggregator.GetEvent<LoadedGraphEvent>().Publish(kind);
        }

        private void Refresh(object[] parameteres)
        {
            LogDebug("[グラフ]描画開始", nameof(Refresh));
            // Runs on the thread pool, so the property updates inside happen off the calling
            // thread.
            var task = Task.Run(() =>
            {
                try
                {
                    WaitingMessage.Value = Resources.AnlzCmnGraphDrawing;

                    // Command stays Clear if the service throws, because Rendar is set only
                    // after Refresh returns.
                    GraphParameter.Value.Command = GraphCommand.Clear;
                    // Published after Command is Clear and before the service call, marking the
                    // start of the visible drawing state.
                    eventAggregator.GetEvent<GraphVisibleStartEvent>().Publish();

                    graphDataService.Refresh(GraphParameter.Value, parameteres);

                    GraphParameter.Value.Command = GraphCommand.Rendar;
                }
                catch (Exception ex)
                {
                    LogError("[グラフ]描画失敗", ex, nameof(Refresh));
                    eventAggregator.GetEvent<SnackBarMessageEvent>().Publish(ErrorTranslator.GetErrorMessage(ex, Resources.AnlzCmnRefreshNg));
                }
                finally
                {
                    SetRefresh.Value = false;
                    SetRefresh.Value = true;

                    WaitingMessage.Value = string.Empty;

                    // A running Refresh finishing during OnCancel's wait leaves the end signal to
                    // the cancel path.
                    if (!iscanceling)
                    {
                        eventAggregator.GetEvent<GraphVisibleEndEvent>().Publish();
                    }
                }

                LogDebug("[グラフ]描画終了", nameof(Refresh));
            });
            // Completed tasks are dropped on each new request so the list holds only work OnCancel
            // may still need to await.
            runTask.RemoveAll(f => f.IsCompleted);

            runTask.Add(task);
        }

        /// <summary>
        /// Unlike Refresh, publishes neither the start nor the end visible event and does not check
        /// iscanceling.
        /// </summary>
        private void RefreshLatest()
        {
            var task = Task.Run(() =>
            {
                try
                {
                    WaitingMessage.Value = Resources.AnlzCmnGraphDrawing;
                    GraphParameter.Value.Command = GraphCommand.Clear;

                    graphDataService.RefreshLatest(GraphParameter.Value);

                    GraphParameter.Value.Command = GraphCommand.Rendar;
                }
                catch (Exception ex)
                {
                    LogError("[グラフ]描画失敗", ex, nameof(RefreshLatest));
                    eventAggregator.GetEvent<SnackBarMessageEvent>().Publish(ErrorTranslator.GetErrorMessage(ex, Resources.AnlzCmnRefreshNg));
                }
                finally
                {
                    SetRefresh.Value = false;
                    SetRefresh.Value = true;
                    WaitingMessage.Value = string.Empty;
                }
            });
            runTask.RemoveAll(f => f.IsCompleted);

            runTask.Add(task);
        }

        /// <summary>
        /// Async void because it is an event handler; order matters: flag, service cancel, wait,
        /// reset, flag off, then the canceled event.
        /// </summary>
        private async void OnCancel()
        {
            LogDebug("[グラフ]描画キャンセル", nameof(OnCancel));

            // Set before Cancel so Refresh tasks that end during the wait already see it.
            iscanceling = true;

            graphDataService.Cancel();
            // ToArray snapshots the list; the tasks catch their own exceptions, so this wait
            // completes normally.
            await Task.WhenAll(runTask.ToArray());

            await Task.Run(() =>
            {
                try
                {
                    // After cancellation the chart is put back to Clear and the view is forced
                    // to redraw.
                    GraphParameter.Value.Command = GraphCommand.Clear;
                }
                catch (Exception ex)
                {
                    LogError("[グラフ]描画失敗", ex, nameof(OnCancel));
                    eventAggregator.GetEvent<SnackBarMessageEvent>().Publish(ErrorTranslator.GetErrorMessage(ex, Resources.AnlzCmnRefreshNg));
                }
                finally
                {
                    SetRefresh.Value = false;
                    SetRefresh.Value = true;
                    WaitingMessage.Value = string.Empty;
                }
            });

            // Cleared only after the reset, so later Refresh calls publish GraphVisibleEndEvent
            // again.
            iscanceling = false;

            eventAggregator.GetEvent<GraphVisibleCanceledEvent>().Publish();
        }
    }
}
