using System.Collections.Generic;
using System.Linq;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// The older names <see cref="SweepDeviceConfigStrategy"/> reads the selector and the device by, joined to the
    /// built members: the selector's pick with devices reserved is its pick among them and it resolves configs
    /// from the device's presets (the default preset, or the first one); a device's monitor type follows from its
    /// identifier (a Wi-Spy 2.4x sweeps the 2.4 GHz band only), its product id is the identifier's, and the config
    /// it is asked for is its ping-pong config.
    /// </summary>
    internal static class SweepDeviceConfigStrategyOlderNames
    {
        extension(IConfigurableDevicesSelector<ISweepDevice> selector)
        {
            public IList<ISweepDevice> WithMultipleDevicesReserved(IEnumerable<ISweepDevice> devices) =>
                selector.FilterConfigurableDevices(devices.ToList());

            public IConfigurableDevicesSelector<ISweepDevice> ConfigResolver => selector;

            public IDeviceConfig GetDefaultConfigForDevice(DeviceIdentifier identifier) => DeviceConfigFactory.GenerateDefaultConfig(identifier);

            public IDeviceConfig FirstOrDefaultAppConfigFromTablet(DeviceIdentifier identifier) =>
                DeviceConfigFactory.GetAllPresetConfigsForDevice(identifier).FirstOrDefault();
        }

        extension(ISweepDevice device)
        {
            public DeviceIdentifier DeviceIdentifier() => device.ItsDeviceIdentifier;

            public DeviceIdentifier MonitorInfo => device.ItsDeviceIdentifier;

            public void RequestFavoritesConfig(IDeviceConfig config) => device.ItsPingPongConfig = config;
        }

        extension(DeviceIdentifier identifier)
        {
            public MonitorType MonitorType =>
                identifier.DeviceTypeId == DeviceTypeId.WiPryWispy24X ? MonitorType.Swept24GHzMonitor : MonitorType.SweptMonitor;

            public ushort ProductId => identifier.ItsPid;
        }
    }
}
