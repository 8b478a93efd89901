using FasteningManager.Services.Interfaces;
using Prism.Events;

namespace FasteningManager.Core.Events
{
    /// <summary>
    /// グラフ計算の初期化
    /// </summary>
    public class InitGraphKindEvent : PubSubEvent<GraphKind>
    { }

    /// <summary>
    /// グラフ計算の初期化
    /// </summary>
    public class LoadedGraphEvent : PubSubEvent<GraphKind>
    { }

    /// <summary>
    /// グラフ計算の実行
    /// </summary>
    public class RefreshGraphEvent : PubSubEvent<object[]> { }

    /// <summary>
    /// グラフ計算の実行
    /// </summary>
    public class RefreshLatestGraphEvent : PubSubEvent { }

    /// <summary>
    /// グラフ再描画イベント
    /// </summary>
    public class GraphVisibleStartEvent : PubSubEvent { }

    /// <summary>
    /// グラフ再描画イベント
    /// </summary>
    public class GraphVisibleEndEvent : PubSubEvent { }

    /// <summary>
    /// グラフ再描画中止要求イベント
    /// </summary>
    public class GraphVisibleCancelEvent : PubSubEvent { }

    /// <summary>
    /// グラフ再描画中止時の通知イベント
    /// </summary>
    public class GraphVisibleCanceledEvent : PubSubEvent { }
}
