/*
 * Prism pub-sub event whose subscribers receive one int value.
 */
using Prism.Events;

namespace FasteningManager.Core.Events
{
    public class BeginWatchEvent : PubSubEvent<int>
    { }
}
