// Stand-in for Prism's Prism.Events IEventAggregator/EventAggregator (Prism is not served here): one event instance per event type.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> events = new Dictionary<Type, EventBase>();

        // UIThread subscribers are called through the context of the thread that built the aggregator.
        private readonly SynchronizationContext synchronizationContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (events)
            {
                if (!events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType { SynchronizationContext = synchronizationContext };
                    events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }
}
