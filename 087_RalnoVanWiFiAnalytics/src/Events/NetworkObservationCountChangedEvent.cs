using RalnoVan.Infrastructure.Events;

namespace RalnoVan.WiFiAnalytics.Events
{
    public class NetworkObservationCountChangedEvent : BaseEvent<int> { }
}
