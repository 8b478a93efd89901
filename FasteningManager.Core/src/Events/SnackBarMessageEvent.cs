using Prism.Events;

namespace FasteningManager.Core.Events
{
    /// <summary>
    /// スナックバーメッセージ表示
    /// </summary>
    public class SnackBarMessageEvent : PubSubEvent<object> { }
}
