using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Local.SweepDevice.Services
{
    /// <summary>
    /// Activates a device only when the selector keeps it; a device the selector drops is left
    /// alone.
    /// </summary>
    public partial class SweepDeviceConfigStrategy
    {
        [ImportingConstructor]
        public SweepDeviceConfigStrategy(IConfigurableDevicesSelector<ISweepDevice> devicesSelector)
        {
            _ItsSweepWiSpy = devicesSelector;
        }

        public void Configure(ISweepDevice device, Action<ISweepDevice> activateDeviceAction, Action disconnectAndDeactivateAllDevices)
        {
            if (_ItsSweepWiSpy.FilterConfigurableDevices(new List<ISweepDevice> { device }).Any())
            {
                activateDeviceAction(device);
            }
        }
    }
}
