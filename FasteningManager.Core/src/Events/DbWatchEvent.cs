using Prism.Events;

namespace FasteningManager.Core.Events
{
    /// <summary>
    /// Dataソースがデータベースであることを、伝えるイベント
    /// </summary>
    public class DbWatchEvent : PubSubEvent
    {
    }

    /// <summary>
    /// Dataソースがデータベースであることを、伝えるイベント
    /// </summary>
    public class DbWatchVisibleEvent : PubSubEvent<bool>
    {
    }

    /// <summary>
    /// 収集中止イベント
    /// </summary>
    public class DataCollectAbortEvent : PubSubEvent { }

}
