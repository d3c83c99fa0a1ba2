/*
 * Declares an event type carrying a ClientWiFiEventMetaData payload, adding nothing to BaseEvent.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.Inssider.Windows.Events
{
    public class PacketFlowRequestEvent : BaseEvent<ClientWiFiEventMetaData>
    {
    }
}
