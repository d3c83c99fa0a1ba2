/*
 * MEF part exposing the four WiSpy services via IWiSpyServicesContainer; MEF writes the imports
 * into private fields during composition.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.Local.WiSpy.Interface;

namespace RalnoVan.Local.WiSpy.Services
{
    [Export(typeof(IWiSpyServicesContainer))]
    public class WiSpyServicesContainer : IWiSpyServicesContainer
    {
        /// <summary>
        /// A plain Import needs exactly one matching export; zero or several make composition fail.
        /// </summary>
        [Import] private IDeviceFilter _deviceFilter;
        /// <summary>
        /// ImportMany gathers every exported monitor and yields an empty sequence when none exist.
        /// </summary>
        [ImportMany(typeof(IDeviceMonitor<ISweepDevice>))] private IEnumerable<IDeviceMonitor<ISweepDevice>> _deviceMonitors;
        [Import] private IConfigurableDevicesSelector<ISweepDevice> _deviceSelector;
        [Import] private IWiSpyDeviceStore _deviceStore;

        public IDeviceFilter ItsDeviceFilter { get; }
        public IEnumerable<IDeviceMonitor<ISweepDevice>> ItsDeviceMonitors { get; }
        public IConfigurableDevicesSelector<ISweepDevice> ItsDevicesSelector { get; }
        public IWiSpyDeviceStore ItsDeviceStore { get; }
    }
}
