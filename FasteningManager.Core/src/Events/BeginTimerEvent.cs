using Prism.Events;

namespace FasteningManager.Core.Events
{
    /// <summary>
    /// ダミータイマー開始のイベント
    /// </summary>
    public class BeginTimerEvent : PubSubEvent { }
}
