/*
 * Declares an event type over BaseEvent carrying an INetworkDataGroup, marked obsolete in favour
 * of NetworkGroupViewModelSelectedEvent.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Events
{
    [System.Obsolete("Use NetworkGroupViewModelSelectedEvent instead")]
    public class NetworkGroupSelectedEvent : BaseEvent<INetworkDataGroup> { }
}
