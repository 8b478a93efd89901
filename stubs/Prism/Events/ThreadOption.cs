// Stand-in for Prism's Prism.Events.ThreadOption and SubscriptionToken (Prism is not served here).
using System;

namespace Prism.Events
{
    public enum ThreadOption
    {
        PublisherThread,
        UIThread,
        BackgroundThread
    }

    public sealed class SubscriptionToken
    {
        private readonly Guid id = Guid.NewGuid();

        public override string ToString() => id.ToString();
    }
}
