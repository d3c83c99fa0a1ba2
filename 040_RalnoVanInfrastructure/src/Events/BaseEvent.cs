using System;
using System.Linq;
using System.Threading;

namespace RalnoVan.Infrastructure.Events
{
    /// <summary>
    /// An event carrying one payload of type T. A subscriber picks the thread its handler runs on,
    /// may filter payloads, and is held weakly unless it asks to be kept alive.
    /// </summary>
    public class BaseEvent<T> : EventBase
    {
        public SubscriptionToken Subscribe(Action<T> action)
        {
            return Subscribe(action, ThreadOption.PublisherThread, false, null);
        }

        public SubscriptionToken Subscribe(Action<T> action, bool keepSubscriberReferenceAlive)
        {
            return Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive, null);
        }

        public SubscriptionToken Subscribe(Action<T> action, bool keepSubscriberReferenceAlive, Predicate<T> filter)
        {
            return Subscribe(action, ThreadOption.PublisherThread, keepSubscriberReferenceAlive, filter);
        }

        public virtual SubscriptionToken Subscribe(Action<T> action, ThreadOption threadOption,
            bool keepSubscriberReferenceAlive = false, Predicate<T> filter = null)
        {
            IDelegateReference actionReference = new DelegateReference(action, keepSubscriberReferenceAlive);
            IDelegateReference filterReference = filter == null ? null : new DelegateReference(filter, keepSubscriberReferenceAlive);

            EventSubscription<T> subscription;
            switch (threadOption)
            {
                case ThreadOption.UIThread:
                    subscription = new DispatcherEventSubscription<T>(actionReference, filterReference,
                        UIDispatcher, SynchronizationContext.Current, false);
                    break;
                case ThreadOption.BackgroundThread:
                    subscription = new BackgroundEventSubscription<T>(actionReference, filterReference);
                    break;
                default:
                    subscription = new EventSubscription<T>(actionReference, filterReference);
                    break;
            }

            return InternalSubscribe(subscription);
        }

        public SubscriptionToken SubscribeOnUIThread(Action<T> action, bool keepSubscriberReferenceAlive = false,
            Predicate<T> filter = null)
        {
            return Subscribe(action, ThreadOption.UIThread, keepSubscriberReferenceAlive, filter);
        }

        /// <summary>
        /// As SubscribeOnUIThread, but an exception from the handler is traced instead of escaping
        /// onto the UI thread.
        /// </summary>
        public SubscriptionToken SubscribeSafeOnUIThread(Action<T> action, bool keepSubscriberReferenceAlive = false)
        {
            return InternalSubscribe(new DispatcherEventSubscription<T>(
                new DelegateReference(action, keepSubscriberReferenceAlive), null,
                UIDispatcher, SynchronizationContext.Current, true));
        }

        public virtual void Publish(T payload)
        {
            InternalPublish(payload);
        }

        public void Fire(T payload)
        {
            Publish(payload);
        }

        public void Raise(T payload)
        {
            Publish(payload);
        }

        public virtual void Unsubscribe(Action<T> subscriber)
        {
            lock (Subscriptions)
            {
                IEventSubscription subscription = Subscriptions.OfType<EventSubscription<T>>()
                    .FirstOrDefault(s => s.Action == subscriber);
                if (subscription != null)
                    Subscriptions.Remove(subscription);
            }
        }

        /// <summary>
        /// Unsubscribes when the token is still subscribed; a null or spent token is ignored.
        /// </summary>
        public bool TryUnsubscribe(SubscriptionToken token)
        {
            if (token == null || !Contains(token))
                return false;

            Unsubscribe(token);
            return true;
        }

        public virtual bool Contains(Action<T> subscriber)
        {
            lock (Subscriptions)
            {
                return Subscriptions.OfType<EventSubscription<T>>().Any(s => s.Action == subscriber);
            }
        }
    }
}
