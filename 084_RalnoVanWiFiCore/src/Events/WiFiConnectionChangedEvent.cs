using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.WiFi.Core.Events
{
    public class WiFiConnectionChangedEvent : BaseEvent<ConnectionAttributes> { }
}
