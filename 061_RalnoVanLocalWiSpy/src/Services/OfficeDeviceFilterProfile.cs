/*
 * A device filter, exported through MEF under both IDeviceFilter and its own class type, that
 * keeps a read-only list of device identifiers.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Local.WiSpy.Services
{
    [Export(typeof(IDeviceFilter))]
    [Export(typeof(OfficeDeviceFilterProfile))]
    public class OfficeDeviceFilterProfile : IDeviceFilter
    {
        private readonly List<DeviceIdentifier> _deviceIdentifiersToIgnore;
    }
}
