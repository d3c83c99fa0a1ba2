using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Event
{
    public class NetworkSelectedEvent : BaseEvent<IAccessPoint> { }
}
