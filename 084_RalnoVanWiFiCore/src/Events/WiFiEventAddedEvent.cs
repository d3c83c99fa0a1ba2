using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.WiFi.Core.Events
{
    /// <summary>
    /// A Wi-Fi event has been heard (the client events list adds the client ones).
    /// </summary>
    public class WiFiEventAddedEvent : BaseEvent<BaseWiFiEventMetaData>
    {
    }
}
