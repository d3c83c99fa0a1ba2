using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Events;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Inssider.Services
{
    /// <summary>
    /// inSSIDer's Wi-Spy strategy, as its sibling <see cref="SweepDeviceConfigStrategy"/>: a device the selector keeps is
    /// swapped in when none is connected or when the selector would pick it over the connected ones; the swap is
    /// announced before the connected devices are deactivated and after the device is activated.
    /// </summary>
    public partial class InssiderWiSpyDeviceConfigStrategy
    {
        [ImportingConstructor]
        public InssiderWiSpyDeviceConfigStrategy(IEventAggregator eventAggregator, IConfigurableDevicesSelector<ISweepDevice> devicesSelector)
        {
            _eventAggregator = eventAggregator;
            _devicesSelector = devicesSelector;
        }

        public void Configure(ISweepDevice device, ReadOnlyCollection<ISweepDevice> connectedWiSpyDevices, Action<ISweepDevice> activateDeviceAction, Action disconnectAndDeactivateAllDevices)
        {
            if (!_devicesSelector.FilterConfigurableDevices(new List<ISweepDevice> { device }).Any())
            {
                return;
            }

            if (connectedWiSpyDevices.Count > 0 && !IsSwapRequired(device, connectedWiSpyDevices))
            {
                return;
            }

            _eventAggregator.GetEvent<ActiveDeviceWillSwapEvent>().Publish(device);
            disconnectAndDeactivateAllDevices();
            activateDeviceAction(device);
            _eventAggregator.GetEvent<ActiveDeviceDidSwapEvent>().Publish(device);
        }

        private bool IsSwapRequired(ISweepDevice device, ReadOnlyCollection<ISweepDevice> connectedWiSpyDevices)
        {
            ISweepDevice connectedPick = _devicesSelector.FilterConfigurableDevices(connectedWiSpyDevices.ToList()).FirstOrDefault();
            ISweepDevice pick = _devicesSelector.FilterConfigurableDevices(new List<ISweepDevice> { device }.Concat(connectedWiSpyDevices).ToList()).FirstOrDefault();
            return connectedPick != null && pick != null && !pick.ItsDeviceIdentifier.Equals(connectedPick.ItsDeviceIdentifier);
        }
    }
}
