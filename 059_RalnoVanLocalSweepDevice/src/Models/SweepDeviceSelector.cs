using RalnoVan.Local.SweepDevice.Interface;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;
using System.Collections.Generic;
using System.ComponentModel.Composition;

namespace RalnoVan.Local.SweepDevice.Models
{
    /// <summary>
    /// This selector manages the list of configurations. It matches the available sweep devices (if any) with these configurations.
    /// </summary>
    [Export(typeof(IConfigurableDevicesSelector<ISweepDevice>))]
    [Export(typeof(SweepDeviceSelector))]
    public partial class SweepDeviceSelector : IConfigurableDevicesSelector<ISweepDevice>
    {
        /// <summary>
        /// Maps device ids to configuration tags; both 1000 and 1001 map to the same starter config
        /// tag, so either id selects the same configuration.
        /// </summary>
        private readonly Dictionary<int, int> _idConfigurationMapping = new Dictionary<int, int> { { 1000, (int)MyEnums.DeviceType.SweepStarterConfigTag }, { 1001, (int)MyEnums.DeviceType.SweepStarterConfigTag } };
    }
}
