using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.WiFi.Core.Events
{
    /// <summary>
    /// A client event has changed (the packet flow view reloads its packets when it shows it).
    /// </summary>
    public class WiFiEventUpdatedEvent : BaseEvent<ClientWiFiEventMetaData>
    {
    }
}
