/*
 * Declares an event type over BaseEvent with an untyped object payload.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Events
{
    public class LicenseAvailableEvent : BaseEvent<object> { }
}
