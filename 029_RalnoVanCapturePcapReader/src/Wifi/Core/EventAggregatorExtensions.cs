using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Wifi.Core
{
    public static class EventAggregatorExtensions
    {
        /// <summary>
        /// Delivers a payload through the aggregator's event for its type.
        /// </summary>
        public static void Publish<TPayload>(this IEventAggregator eventAggregator, TPayload payload)
        {
            eventAggregator.GetEvent<BaseEvent<TPayload>>().Publish(payload);
        }
    }
}
