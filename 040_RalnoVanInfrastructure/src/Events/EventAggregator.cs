using System;
using System.Collections.Generic;

namespace RalnoVan.Infrastructure.Events
{
    /// <summary>
    /// Hands out one shared instance of each event type, created on first request, and passes the
    /// registered UI dispatcher to every event it holds.
    /// </summary>
    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();
        private IDispatcherFacade _defaultDispatcher;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                EventBase existingEvent;
                if (!_events.TryGetValue(typeof(TEventType), out existingEvent))
                {
                    existingEvent = new TEventType { UIDispatcher = _defaultDispatcher };
                    _events[typeof(TEventType)] = existingEvent;
                }
                return (TEventType)existingEvent;
            }
        }

        /// <summary>
        /// Events already handed out get the dispatcher too; subscriptions made before keep what
        /// they had.
        /// </summary>
        public void RegisterDefaultDispatcher(IDispatcherFacade dispatcher)
        {
            lock (_events)
            {
                _defaultDispatcher = dispatcher;
                foreach (EventBase existingEvent in _events.Values)
                {
                    existingEvent.UIDispatcher = dispatcher;
                }
            }
        }
    }
}
