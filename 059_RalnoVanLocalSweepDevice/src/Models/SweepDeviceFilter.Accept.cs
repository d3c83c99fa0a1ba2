using System.Collections.Generic;
using RalnoVan.WiSpy.Configs;

namespace RalnoVan.Local.SweepDevice.Models
{
    public partial class SweepDeviceFilter
    {
        /// <summary>
        /// No identifiers are predefined in the code, so the cache starts empty and the filter accepts
        /// no device until identifiers are known.
        /// </summary>
        public SweepDeviceFilter()
        {
            _DeviceIdentifierCache = new List<DeviceIdentifier>();
        }

        /// <summary>
        /// The device filter's question, answered by <see cref="IsKnownDevice"/>.
        /// </summary>
        public bool CanAccept(DeviceIdentifier deviceIdentifier)
        {
            return IsKnownDevice(deviceIdentifier);
        }
    }
}
