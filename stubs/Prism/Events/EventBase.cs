// Stand-in for Prism's Prism.Events.EventBase (Prism is not served here): the subscription list behind PubSubEvent.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace Prism.Events
{
    public abstract class EventBase
    {
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        public SynchronizationContext SynchronizationContext { get; set; }

        public virtual void Unsubscribe(SubscriptionToken token)
        {
            lock (subscriptions)
            {
                subscriptions.RemoveAll(x => x.Token == token);
            }
        }

        protected SubscriptionToken InternalSubscribe(Delegate action, Delegate filter, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            var subscription = new Subscription
            {
                Action = new DelegateReference(action, keepSubscriberReferenceAlive),
                Filter = filter == null ? null : new DelegateReference(filter, keepSubscriberReferenceAlive),
                ThreadOption = threadOption,
                Token = new SubscriptionToken()
            };
            lock (subscriptions)
            {
                subscriptions.Add(subscription);
            }
            return subscription.Token;
        }

        /// <summary>Removes the first subscription made with this delegate.</summary>
        protected void InternalUnsubscribe(Delegate action)
        {
            lock (subscriptions)
            {
                var found = subscriptions.FirstOrDefault(x => x.Action.Matches(action));
                if (found != null)
                {
                    subscriptions.Remove(found);
                }
            }
        }

        /// <summary>Calls every live subscriber whose filter accepts the payload, on the thread it asked for.</summary>
        protected void InternalPublish(Action<Delegate> invoke, Func<Delegate, bool> accept)
        {
            List<(Delegate Action, ThreadOption Option)> targets = new List<(Delegate, ThreadOption)>();
            lock (subscriptions)
            {
                foreach (var s in subscriptions.ToList())
                {
                    var action = s.Action.Target;
                    var filter = s.Filter?.Target;
                    if (action == null || (s.Filter != null && filter == null))
                    {
                        // The subscriber was garbage collected.
                        subscriptions.Remove(s);
                        continue;
                    }
                    if (filter == null || accept(filter))
                    {
                        targets.Add((action, s.ThreadOption));
                    }
                }
            }

            foreach (var (action, option) in targets)
            {
                switch (option)
                {
                    case ThreadOption.UIThread when SynchronizationContext != null && SynchronizationContext.Current != SynchronizationContext:
                        SynchronizationContext.Post(_ => invoke(action), null);
                        break;
                    case ThreadOption.BackgroundThread:
                        Task.Run(() => invoke(action));
                        break;
                    default:
                        invoke(action);
                        break;
                }
            }
        }

        private class Subscription
        {
            public DelegateReference Action;
            public DelegateReference Filter;
            public ThreadOption ThreadOption;
            public SubscriptionToken Token;
        }

        /// <summary>Holds a delegate strongly, or only weakly through its target when the subscriber is not kept alive.</summary>
        private class DelegateReference
        {
            private readonly Delegate strong;
            private readonly WeakReference weakTarget;
            private readonly MethodInfo method;
            private readonly Type delegateType;

            public DelegateReference(Delegate d, bool keepAlive)
            {
                if (keepAlive || d.Target == null)
                {
                    strong = d;
                }
                else
                {
                    weakTarget = new WeakReference(d.Target);
                    method = d.Method;
                    delegateType = d.GetType();
                }
            }

            public Delegate Target
            {
                get
                {
                    if (strong != null) return strong;
                    var target = weakTarget.Target;
                    return target == null ? null : Delegate.CreateDelegate(delegateType, target, method);
                }
            }

            public bool Matches(Delegate d)
            {
                if (strong != null) return strong.Equals(d);
                return method == d.Method && ReferenceEquals(weakTarget.Target, d.Target);
            }
        }
    }
}
