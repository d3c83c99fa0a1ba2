/*
 * Groups the sweep-device services behind one interface: a device filter, a sequence of device
 * monitors, a configurable device selector and a device store.
 */
using RalnoVan.WiSpy.Interfaces;
using System.Collections.Generic;

namespace RalnoVan.Local.SweepDevice.Interface
{
    public interface ISweepDeviceServicesContainer
    {
        IDeviceFilter ItsDeviceFilter { get; }
        IEnumerable<IDeviceMonitor<ISweepDevice>> ItsDeviceMonitors { get; }
        IConfigurableDevicesSelector<ISweepDevice> ItsDevicesSelector { get; }
        ISweepDeviceStore ItsDeviceStore { get; }
    }
}
