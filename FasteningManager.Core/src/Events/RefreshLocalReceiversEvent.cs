using Prism.Events;

namespace FasteningManager.Core.Events
{
    /// <summary>
    /// ローカル受信一覧取得のメッセージ
    /// </summary>
    public class RefreshLocalReceiversEvent : PubSubEvent { }
}
