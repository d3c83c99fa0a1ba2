using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace RalnoVan.Local.SweepDevice.Models
{
    /// <summary>
    /// Filters the devices based on predefined <see cref="IDeviceIdentifier">Identifiers</see>.
    /// </summary>
    [Export(typeof(IDeviceFilter))]
    [Export(typeof(SweepDeviceFilter))]
    public partial class SweepDeviceFilter : IDeviceFilter
    {
        /// <summary>
        /// Identifiers checked by IsKnownDevice; a device passes the filter if any of them matches.
        /// </summary>
        private readonly List<DeviceIdentifier> _DeviceIdentifierCache;

        /// <summary>
        /// Checks if a <see cref="IDeviceIdentifier"/> is known by the filter.
        /// </summary>
        /// <param name="deviceIdentifier"></param>
        /// <returns>True if identifier is known. Otherwise false.</returns>
        public bool IsKnownDevice(DeviceIdentifier deviceIdentifier)
        {
            // Returns false when the cache is empty, since Any over no items is false.
            return _DeviceIdentifierCache.Any(identifier => { return identifier.VidPidEquals(deviceIdentifier); });
        }
    }
}
