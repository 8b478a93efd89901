using Prism.Events;

namespace FasteningManager.Core.Events
{
    /// <summary>
    /// アプリ再起動イベント
    /// </summary>
    public class RebootAppEvent : PubSubEvent
    {
    }
}
