/*
 * Declares an event type over BaseEvent whose payload is a NetworkAdapterListInfo.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Events
{
    public class NetworkAdapterListUpdatedEvent : BaseEvent<NetworkAdapterListInfo> { }
}
