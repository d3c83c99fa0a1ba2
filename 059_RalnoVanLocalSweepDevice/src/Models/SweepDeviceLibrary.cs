using System.Collections.Generic;
using System.Linq;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Local.SweepDevice.Models
{
    /// <summary>
    /// The preset configs a set of devices offers, keyed by config name; where two devices offer a
    /// config of one name, the first device's is kept.
    /// </summary>
    public sealed class SweepDeviceLibrary
    {
        public SweepDeviceLibrary(IEnumerable<ISweepDevice> devices)
        {
            DeviceConfigs = devices
                .Where(device => device != null)
                .SelectMany(device => DeviceConfigFactory.GetAllPresetConfigsForDevice(device.ItsDeviceIdentifier))
                .Where(config => config != null && config.ItsName != null)
                .GroupBy(config => config.ItsName)
                .ToDictionary(group => group.Key, group => group.First());
        }

        public IDictionary<string, IDeviceConfig> DeviceConfigs { get; }
    }
}
