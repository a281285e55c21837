// Stand-in for Prism.Events (Prism is not served on NuGet): a small working event aggregator with
// only the members the program calls. A publish reaches every subscriber.
using System;
using System.Collections.Generic;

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

    public abstract class EventBase
    {
        private readonly List<Action<object>> _subscriptions = new List<Action<object>>();

        protected void InternalSubscribe(Action<object> handler)
        {
            lock (_subscriptions)
                _subscriptions.Add(handler);
        }

        protected void InternalPublish(object payload)
        {
            List<Action<object>> handlers;
            lock (_subscriptions)
                handlers = new List<Action<object>>(_subscriptions);
            foreach (var handler in handlers)
                handler(payload);
        }
    }

    /// <summary>
    /// An event without payload; the program declares one (ModuleUnSelectedEvent) and neither
    /// subscribes to nor publishes it.
    /// </summary>
    public class PubSubEvent : EventBase
    {
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public void Subscribe(Action<TPayload> action) => InternalSubscribe(p => action((TPayload)p));

        public void Publish(TPayload payload) => InternalPublish(payload);
    }
}
