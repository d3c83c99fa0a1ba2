/*
 * Declares an event type over BaseEvent whose payload is a NetworkDataGroupCollectionInfo.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Events
{
    public class NetworkDataGroupAvailableEvent : BaseEvent<NetworkDataGroupCollectionInfo> {}
}
