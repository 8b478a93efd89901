using Prism.Events;

namespace FasteningManager.Core.Events
{
    /// <summary>
    /// アップデート処理開始のイベント
    /// </summary>
    public class SystemUpdateEvent : PubSubEvent
    {
    }
}
