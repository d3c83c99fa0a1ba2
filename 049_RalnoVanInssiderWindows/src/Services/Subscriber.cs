using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Windows.Services
{
    /// <summary>
    /// Subscribes the services' handlers to the event aggregator's events.
    /// </summary>
    public static class Subscriber
    {
        public static SubscriptionToken SubscribeToEvent<T>(BaseEvent<T> anEvent, Action<T> handler)
        {
            return anEvent.Subscribe(handler);
        }
    }
}
