/*
 * Declares an event type over BaseEvent carrying the selected IAccessPoint as payload.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Events
{
    public class NetworkGroupMemberSelectedEvent : BaseEvent<IAccessPoint> { }
}
