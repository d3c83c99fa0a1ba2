/*
 * Declares an event type over BaseEvent carrying a NetworkAdapterInfo for an added adapter.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Events
{
    public class NetworkAdapterAddedEvent : BaseEvent<NetworkAdapterInfo> { }
}
