using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Local.WiSpy.Services
{
    /// <summary>
    /// Activates a newly found device when the selector keeps it, as the other config strategies do;
    /// a device the selector drops is left alone.
    /// </summary>
    public partial class WiSpyDeviceConfigStrategy
    {
        [ImportingConstructor]
        public WiSpyDeviceConfigStrategy(IEventAggregator eventAggregator, IConfigurableDevicesSelector<ISweepDevice> devicesSelector)
        {
            _eventAggregator = eventAggregator;
            _devicesSelector = devicesSelector;
        }

        public void Configure(ISweepDevice device, ReadOnlyCollection<ISweepDevice> connectedWiSpyDevices, Action<ISweepDevice> activateDeviceAction, Action disconnectAndDeactivateAllDevices)
        {
            if (_devicesSelector.FilterConfigurableDevices(new List<ISweepDevice> { device }).Any())
            {
                activateDeviceAction(device);
            }
        }
    }
}
