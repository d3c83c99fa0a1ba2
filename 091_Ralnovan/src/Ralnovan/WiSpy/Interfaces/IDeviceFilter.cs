/*
 * Yes/no predicate on a DeviceIdentifier; IDeviceMonitor.Start takes one as its filter.
 */
using RalnoVan.WiSpy.Configs;

namespace RalnoVan.WiSpy.Interfaces
{
    public interface IDeviceFilter
    {
        bool CanAccept(DeviceIdentifier deviceIdentifier);
    }
}
