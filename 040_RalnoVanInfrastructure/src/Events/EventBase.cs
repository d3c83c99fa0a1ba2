using System;
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.Infrastructure.Events
{
    /// <summary>
    /// Keeps an event's subscriptions and runs them on publish. Subscriptions whose subscriber has
    /// been collected are dropped as they are found.
    /// </summary>
    public abstract class EventBase
    {
        private readonly List<IEventSubscription> _subscriptions = new List<IEventSubscription>();

        /// <summary>
        /// The UI dispatcher handed down by the aggregator; null when none was registered.
        /// </summary>
        public IDispatcherFacade UIDispatcher { get; set; }

        protected ICollection<IEventSubscription> Subscriptions => _subscriptions;

        protected virtual SubscriptionToken InternalSubscribe(IEventSubscription eventSubscription)
        {
            if (eventSubscription == null)
                throw new ArgumentNullException(nameof(eventSubscription));

            eventSubscription.SubscriptionToken = new SubscriptionToken(Unsubscribe);
            lock (_subscriptions)
            {
                _subscriptions.Add(eventSubscription);
            }
            return eventSubscription.SubscriptionToken;
        }

        /// <summary>
        /// Strategies are gathered under the lock and run outside it, so a handler may subscribe or
        /// unsubscribe while the event publishes.
        /// </summary>
        protected virtual void InternalPublish(params object[] arguments)
        {
            foreach (Action<object[]> executionStrategy in PruneAndReturnStrategies())
            {
                executionStrategy(arguments);
            }
        }

        public virtual void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
            {
                IEventSubscription subscription = _subscriptions.FirstOrDefault(s => s.SubscriptionToken.Equals(token));
                if (subscription != null)
                    _subscriptions.Remove(subscription);
            }
        }

        public virtual bool Contains(SubscriptionToken token)
        {
            lock (_subscriptions)
            {
                return _subscriptions.Any(s => s.SubscriptionToken.Equals(token));
            }
        }

        private List<Action<object[]>> PruneAndReturnStrategies()
        {
            List<Action<object[]>> strategies = new List<Action<object[]>>();

            lock (_subscriptions)
            {
                for (int i = _subscriptions.Count - 1; i >= 0; i--)
                {
                    Action<object[]> strategy = _subscriptions[i].GetExecutionStrategy();
                    if (strategy == null)
                        _subscriptions.RemoveAt(i);
                    else
                        strategies.Add(strategy);
                }
            }

            // Gathered from the end; handlers run in the order they subscribed.
            strategies.Reverse();
            return strategies;
        }
    }
}
