/*
 * Drives the timeline analysis screen by turning user selections into graph events. Changes to the
 * receiver, tool and span selections are combined and published as RefreshGraphEvent. A tab change
 * maps the tab name to a GraphKind, publishes InitGraphKindEvent and stores that kind in
 * graphKind. While the view is navigated to, it listens for a loaded graph kind and decides from
 * graphKind whether to refresh again. It also listens for render start and end events, which open
 * and close the "ViewAnalyzing" sub-dialog.
 */
using FasteningManager.Core;
using FasteningManager.Core.Events;
using FasteningManager.Core.Logger;
using FasteningManager.Core.Mvvm;
using FasteningManager.DataModels.DTOs;
using FasteningManager.DataModels.DTOs.Defines;
using FasteningManager.Modules.Analyze.Views;
using FasteningManager.Resources.DialogHost;
using FasteningManager.Services.Interfaces;
using Prism.Events;
using Prism.Regions;
using Prism.Services.Dialogs;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FasteningManager.Modules.Analyze.ViewModels
{
    public class ViewAnalyzeTimelineViewModel : RegionViewModelBase
    {
        #region フィールド

        /// <summary>
        /// Last kind chosen through TabChanged. ChangeGraphKind compares incoming kinds against it,
        /// and it holds the enum default until a tab is selected.
        /// </summary>
        private GraphKind graphKind;

        #endregion

        #region プロパティ

        public ReactivePropertySlim<TabItem> SelectedTab { get; set; }

        /// <summary>
        /// The three selections are combined in the constructor, so setting any one of them
        /// publishes a refresh with the current values of all three.
        /// </summary>
        public ReactiveProperty<LineGraphRecv> SelectedRecv { get; private set; }
        public ReactiveProperty<LineGraphTool> SelectedTool { get; private set; }
        public ReactiveProperty<LineGraphSpan> SelectedSpan { get; private set; }

        public ReactiveCommand RenderedCommnad { get; set; }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="eventAggregator">イベントアグリゲータ</param>
        /// <param name="dialogService">ダイアログサービス</param>
        /// <param name="logger">ロガー</param>
        public ViewAnalyzeTimelineViewModel(IEventAggregator eventAggregator, IMaterialDesignDialogService dialogService, ILogger logger)
            : base(eventAggregator, dialogService, logger)
        {
            SelectedTab = new ReactivePropertySlim<TabItem>().AddTo(disposables);

            SelectedRecv = new ReactiveProperty<LineGraphRecv>(LineGraphRecv.Recv1).AddTo(disposables);
            SelectedTool = new ReactiveProperty<LineGraphTool>(LineGraphTool.Tool1).AddTo(disposables);
            // Created without an initial value, so it holds the enum default. ReactiveProperty
            // emits its current value on subscribe, so the CombineLatest below publishes one
            // refresh during construction with Recv1, Tool1 and that default span.
            SelectedSpan = new ReactiveProperty<LineGraphSpan>().AddTo(disposables);

            //----------------------------------
            // 選択項目が変わったら
            //----------------------------------
            SelectedRecv.CombineLatest(SelectedTool, SelectedSpan, (recv, tool, span) => new { recv, tool, span })
                        .Subscribe(x => Refresh(x.recv, x.tool, x.span))
                        .AddTo(disposables);

            //----------------------------------
            // タブが変わったら
            //----------------------------------
            SelectedTab.Where(x => x != null)
                       .Subscribe(TabChanged)
                       .AddTo(disposables);
        }

        #endregion

        #region イベント メソッド

        /// <summary>
        /// ナビゲート(To)
        /// </summary>
        /// <param name="navigationContext">ナビゲーション情報</param>
        public override void OnNavigatedTo(NavigationContext navigationContext)
        {
            LogInfo("[画面]開始");

            // Each handler subscribed here is removed in OnNavigatedFrom by the same method
            // reference. Repeated Subscribe calls are not merged, so an unmatched navigation would
            // make each handler run more than once.
            base.OnNavigatedTo(navigationContext);

            //----------------------------------
            // グラフ種別
            //----------------------------------
            eventAggregator.GetEvent<LoadedGraphEvent>().Subscribe(ChangeGraphKind);

            //----------------------------------
            // グラフ描画(Start)
            //----------------------------------
            eventAggregator.GetEvent<GraphVisibleStartEvent>().Subscribe(Rendering);

            //----------------------------------
            // グラフ描画(End)
            //----------------------------------
            eventAggregator.GetEvent<GraphVisibleEndEvent>().Subscribe(Rendered);
        }

        /// <summary>
        /// ナビゲート(From)
        /// </summary>
        /// <param name="navigationContext">ナビゲーション情報</param>
        public override void OnNavigatedFrom(NavigationContext navigationContext)
        {
            LogInfo("[画面]終了");

            //----------------------------------
            // グラフ種別
            //----------------------------------
            eventAggregator.GetEvent<LoadedGraphEvent>().Unsubscribe(ChangeGraphKind);

            //----------------------------------
            // グラフ描画(Start)
            //----------------------------------
            eventAggregator.GetEvent<GraphVisibleStartEvent>().Unsubscribe(Rendering);

            //----------------------------------
            // グラフ描画(End)
            //----------------------------------
            eventAggregator.GetEvent<GraphVisibleEndEvent>().Unsubscribe(Rendered);

            base.OnNavigatedFrom(navigationContext);
        }

        #endregion

        #region メソッド

        /// <summary>
        /// タブ変更
        /// </summary>
        /// <param name="tab">選択タブ</param>
        private void TabChanged(TabItem tab)
        {
            // 選択したグラフを取得
            GraphKind kind = new[]
            {
                new { Key = "TorqueGraph",    Kind = GraphKind.TrqLine    },
                new { Key = "FasteningGraph", Kind = GraphKind.WorkLine   },
                new { Key = "RoundCntGraph",  Kind = GraphKind.RndLine    },
                new { Key = "OkGraph",        Kind = GraphKind.OkLine, },
            }.First(x => x.Key == tab.Name).Kind;

            // First throws InvalidOperationException when the tab Name matches none of
            // TorqueGraph, FasteningGraph, RoundCntGraph or OkGraph; a tab named OkGraph yields
            // GraphKind.OkLine.
            LogInfo($"[画面]グラフ切替:{kind}");
            // graphKind is assigned only after this publish returns, so until then it still holds
            // the previously selected kind.
            eventAggregator.GetEvent<InitGraphKindEvent>().Publish(kind);

            //----------------------------------
            // 種別を保存
            //----------------------------------
            graphKind = kind;
        }

        /// <summary>
        /// リフレッシュ
        /// </summary>
        private void Refresh(LineGraphRecv recvNo, LineGraphTool toolNo, LineGraphSpan span)
        {
            // Values travel as an untyped object array in the order receiver, tool, span, so
            // subscribers must read them by that position.
            eventAggregator.GetEvent<RefreshGraphEvent>().Publish(new object[] { recvNo, toolNo, span });
        }

        /// <summary>
        /// グラフ種別変更
        /// </summary>
        private void ChangeGraphKind(GraphKind kind)
        {
            // 種別が変わった場合
            if (kind != graphKind)
            {
                // 終締付の場合
                if (kind == GraphKind.OkLine)
                {
                    // ３回表示じゃなかったら、スルー
                    if (SelectedSpan.Value != LineGraphSpan.Month)
                    {
                        // Example: with graphKind WorkLine and an OkLine event, a refresh happens
                        // only when SelectedSpan is Month; with any other span nothing is
                        // published.
                        return;
                    }
                }

                // 終締付から遷移した場合
                if (graphKind == GraphKind.OkLine)
                {
                    // Example: with graphKind OkLine and a TrqLine event, no refresh is published,
                    // whatever the span.
                    return;
                }
            }

            // Reached when the kind equals graphKind, or when it differs and neither early return
            // applied. It re-sends the current selections exactly as the CombineLatest
            // subscription does.
            Refresh(SelectedRecv.Value, SelectedTool.Value, SelectedSpan.Value);
        }

        /// <summary>
        /// グラフ描画(Start)
        /// </summary>
        private async void Rendering()
        {
            // グラフ描画中ダイアログ表示
            await Application.Current.Dispatcher.Invoke(async () =>
            {
                // Invoke runs the async lambda on the UI thread and returns its Task, which the
                // outer await waits on until ShowSubDialog completes.
                await ShowSubDialog("ViewAnalyzing");
            });
        }

        /// <summary>
        /// グラフ描画(End)
        /// </summary>
        private async void Rendered()
        {
            // 描画中ダイアログを閉じる
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Closes whichever dialog DialogHost.Current.Peek() returns, so this relies on the
                // dialog opened by Rendering still being that one when the end event arrives.
                CloseDialog(DialogHost.Current.Peek());
            });
        }

        #endregion
    }
}
