/*
 * Declares an event type over BaseEvent whose payload is an ApStoreEventArgs.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Events
{
    public class RawNetworkDataForApStoreEvent : BaseEvent<ApStoreEventArgs> { }
}
