/*
 * Exported as an IDeviceFilter and under its own type; it holds a list of device identifiers to
 * ignore.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Inssider.Services.WiSpy
{
    [Export(typeof(IDeviceFilter))]
    [Export(typeof(OfficeDeviceFilterProfile))]
    public partial class OfficeDeviceFilterProfile : IDeviceFilter
    {
        /// <summary>
        /// Starts with a single identifier built from two serial strings.
        /// </summary>
        private readonly List<DeviceIdentifier> _devicesToIgnore = new List<DeviceIdentifier>
        {
            DeviceIdentifier.With24SerialNum("S01686", "4_F03D")
        };
    }
}
