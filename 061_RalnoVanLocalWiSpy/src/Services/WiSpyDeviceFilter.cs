/*
 * MEF part exported as both IDeviceFilter and its concrete type, keeping a list of device
 * identifiers.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Configs;

namespace RalnoVan.Local.WiSpy.Services
{
    [Export(typeof(IDeviceFilter))]
    [Export(typeof(WiSpyDeviceFilter))]
    public class WiSpyDeviceFilter : IDeviceFilter
    {
        private readonly List<DeviceIdentifier> _identifiers;
    }
}
