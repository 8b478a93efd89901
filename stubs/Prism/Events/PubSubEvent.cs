// Stand-in for Prism's Prism.Events.PubSubEvent and PubSubEvent<TPayload> (Prism is not served here).
using System;

namespace Prism.Events
{
    public class PubSubEvent : EventBase
    {
        public SubscriptionToken Subscribe(Action action) => Subscribe(action, ThreadOption.PublisherThread, false);

        public SubscriptionToken Subscribe(Action action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
            => InternalSubscribe(action, null, threadOption, keepSubscriberReferenceAlive);

        public void Unsubscribe(Action subscriber) => InternalUnsubscribe(subscriber);

        public void Publish() => InternalPublish(a => ((Action)a)(), f => true);
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action) => Subscribe(action, ThreadOption.PublisherThread, false, null);

        public SubscriptionToken Subscribe(Action<TPayload> action, Predicate<TPayload> filter) => Subscribe(action, ThreadOption.PublisherThread, false, filter);

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive, Predicate<TPayload> filter)
            => InternalSubscribe(action, filter, threadOption, keepSubscriberReferenceAlive);

        public void Unsubscribe(Action<TPayload> subscriber) => InternalUnsubscribe(subscriber);

        public void Publish(TPayload payload) => InternalPublish(a => ((Action<TPayload>)a)(payload), f => ((Predicate<TPayload>)f)(payload));
    }
}
