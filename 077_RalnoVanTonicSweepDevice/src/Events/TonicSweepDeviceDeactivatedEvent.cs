using RalnoVan.Infrastructure.Events;
using RalnoVan.WiSpy.Configs;

namespace RalnoVan.Tonic.SweepDevice.Events
{
    /// <summary>
    /// Published when a sweep device is deactivated; the payload is that device's DeviceIdentifier.
    /// </summary>
    public class TonicSweepDeviceDeactivatedEvent : BaseEvent<DeviceIdentifier>
    {
    }
}
