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
    /// swapped in when no other is connected or when the selector would pick it over the connected ones; the swap is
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

            // The connected devices other than this one (a manager may list it among them already).
            List<ISweepDevice> others = connectedWiSpyDevices.Where(connected => connected != device).ToList();
            if (others.Count > 0 && !IsSwapRequired(device, others))
            {
                return;
            }

            _eventAggregator.GetEvent<ActiveDeviceWillSwapEvent>().Publish(device);
            disconnectAndDeactivateAllDevices();
            activateDeviceAction(device);
            _eventAggregator.GetEvent<ActiveDeviceDidSwapEvent>().Publish(device);
        }

        private bool IsSwapRequired(ISweepDevice device, List<ISweepDevice> others)
        {
            ISweepDevice connectedPick = _devicesSelector.FilterConfigurableDevices(others.ToList()).FirstOrDefault();
            ISweepDevice pick = _devicesSelector.FilterConfigurableDevices(new List<ISweepDevice> { device }.Concat(others).ToList()).FirstOrDefault();
            return connectedPick != null && pick != null && !pick.ItsDeviceIdentifier.Equals(connectedPick.ItsDeviceIdentifier);
        }
    }
}
