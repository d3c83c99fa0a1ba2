using RalnoVan.Infrastructure.Events;
using RalnoVan.WiSpy.Configs;

namespace RalnoVan.Tonic.SweepDevice.Events
{
    /// <summary>
    /// Published when a sweep device is activated; the payload is that device's DeviceIdentifier.
    /// </summary>
    public class TonicSweepDeviceActivatedEvent : BaseEvent<DeviceIdentifier>
    {
    }
}
