using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// The older names <see cref="SweepDeviceManager"/> reads the sweep model by: a device monitor's payload
    /// is the device added or removed, a sweep's source is the device of its config, and an identifier's
    /// model is its hardware version.
    /// </summary>
    internal static class SweepDeviceManagerOlderNames
    {
        extension<T>(EventPayload<T> payload)
        {
            public T NewValue => payload.ItsPayload;
        }

        extension(SweepDataEventArgs sweepDataEventArgs)
        {
            public DeviceIdentifier SourceUniqueId => sweepDataEventArgs.ItsDeviceConfig.ItsDeviceIdentifier;
        }

        extension(DeviceIdentifier identifier)
        {
            public DeviceIdentifier ToDeviceIdentifier() => identifier;

            public HardwareVersion Model => identifier.ItsHardwareVersion;
        }
    }
}
