/*
 * Narrows a sequence of sweep devices to the configurable ones, returned as T.
 */
using System.Collections.Generic;

namespace RalnoVan.WiSpy.Interfaces
{
    public interface IConfigurableDevicesSelector<T>
    {
        IList<T> FilterConfigurableDevices(IEnumerable<ISweepDevice> devices);
    }
}
