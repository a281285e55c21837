// Stand-in for Prism.Events (Prism is not served on NuGet): a small working event aggregator with
// only the members the program calls. A publish reaches every subscriber still subscribed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out EventBase existing))
                {
                    existing = new TEventType();
                    _events[typeof(TEventType)] = existing;
                }
                return (TEventType)existing;
            }
        }
    }

    public sealed class SubscriptionToken
    {
    }

    public abstract class EventBase
    {
        private readonly List<KeyValuePair<SubscriptionToken, Action<object>>> _subscriptions =
            new List<KeyValuePair<SubscriptionToken, Action<object>>>();

        protected SubscriptionToken InternalSubscribe(Action<object> handler)
        {
            var token = new SubscriptionToken();
            lock (_subscriptions)
                _subscriptions.Add(new KeyValuePair<SubscriptionToken, Action<object>>(token, handler));
            return token;
        }

        protected void InternalPublish(object payload)
        {
            List<Action<object>> handlers;
            lock (_subscriptions)
                handlers = _subscriptions.Select(s => s.Value).ToList();
            foreach (var handler in handlers)
                handler(payload);
        }

        public void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => s.Key == token);
        }
    }

    public class PubSubEvent : EventBase
    {
        public SubscriptionToken Subscribe(Action action) => InternalSubscribe(_ => action());

        public void Publish() => InternalPublish(null);
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action) => InternalSubscribe(p => action((TPayload)p));

        public void Publish(TPayload payload) => InternalPublish(payload);
    }
}
