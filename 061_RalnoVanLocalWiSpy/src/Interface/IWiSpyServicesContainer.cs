/*
 * Bundles the device filter, monitors, selector and store so one dependency gives a consumer all
 * four services.
 */
using System.Collections.Generic;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Local.WiSpy.Interface
{
    public interface IWiSpyServicesContainer
    {
        IDeviceFilter ItsDeviceFilter { get; }
        IEnumerable<IDeviceMonitor<ISweepDevice>> ItsDeviceMonitors { get; }
        IConfigurableDevicesSelector<ISweepDevice> ItsDevicesSelector { get; }
        IWiSpyDeviceStore ItsDeviceStore { get; }
    }
}
