using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Inssider.Windows.Services
{
    /// <summary>
    /// Publishes the services' events through the event aggregator.
    /// </summary>
    public static class Publisher
    {
        public static void PublishEvent<T>(BaseEvent<T> anEvent, T payload)
        {
            anEvent.Publish(payload);
        }
    }
}
