/*
 * Declares an event type over BaseEvent carrying the INetworkDataGroup that was pinned.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Events
{
    public class PinnedNetworkEvent : BaseEvent<INetworkDataGroup> { }
}
