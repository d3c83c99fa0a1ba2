/*
 * Declares an event type over BaseEvent carrying a NetworkAdapterInfo for a removed adapter.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Events
{
    public class NetworkAdapterRemovedEvent : BaseEvent<NetworkAdapterInfo> { }
}
