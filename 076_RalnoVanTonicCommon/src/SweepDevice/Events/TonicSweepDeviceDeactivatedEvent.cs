using RalnoVan.Infrastructure.Events;
using RalnoVan.WiSpy.Configs;

namespace RalnoVan.Tonic.SweepDevice.Events
{
    /// <summary>
    /// The payload identifies the sweep device that was deactivated.
    /// </summary>
    public class TonicSweepDeviceDeactivatedEvent : BaseEvent<DeviceIdentifier>
    {
    }
}
