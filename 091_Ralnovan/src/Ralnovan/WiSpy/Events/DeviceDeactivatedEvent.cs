/*
 * Defines an event type carrying a DeviceIdentifier payload, adding no members to BaseEvent.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiSpy.Configs;

namespace RalnoVan.WiSpy.Events
{
    public class DeviceDeactivatedEvent : BaseEvent<DeviceIdentifier>
    {
    }
}
