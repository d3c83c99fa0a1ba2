/*
 * Declares an event type over BaseEvent carrying the NetworkAdapterInfo that was selected.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Events
{
    public class NetworkAdapterSelectedEvent : BaseEvent<NetworkAdapterInfo> { }
}
