/*
 * Defines an event whose payload is a DeviceIdentifier; it adds no members.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiSpy.Configs;

namespace RalnoVan.WiSpy.Events
{
    public class DeviceActivatedEvent 
        : BaseEvent<DeviceIdentifier>
    {
    }
}
