/*
 * Picks the single sweep device to configure. Devices are sorted by a fixed rank table, highest
 * first, and only the first one is returned. Ranks are keyed by the hash code of each device
 * identifier. Identifiers missing from the table rank -1.
 */
namespace RalnoVan.Inssider.Services.SweepDevice
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Linq;

    using RalnoVan.WiSpy.Configs;
    using RalnoVan.WiSpy.Interfaces;

    [Export(typeof(IConfigurableDevicesSelector<ISweepDevice>))]
    [Export(typeof(SweepDeviceSelectorProfile))]
    public class SweepDeviceSelectorProfile : IConfigurableDevicesSelector<ISweepDevice>
    {
        /// <summary>
        /// Maps identifier hash codes to ranks, and a higher rank wins. The Broadcom entry at 24
        /// outranks every other entry.
        /// </summary>
        private readonly Dictionary<int, int> _deviceRank;

        public SweepDeviceSelectorProfile()
        {
            var devicePriority = new Dictionary<int, int>();

            devicePriority[WiPryMurataDevice.Identifier.GetHashCode()] = 20;
            devicePriority[WiPrySamsungDevice.Identifier.GetHashCode()] = 19;
            devicePriority[MurataMcDevice.Identifier.GetHashCode()] = 21;
            devicePriority[WiPryMurataV3Device.Identifier.GetHashCode()] = 22;
            devicePriority[WiPryQualcommV3Device.Identifier.GetHashCode()] = 23;
            devicePriority[WiPryBroadcomDevice.Identifier.GetHashCode()] = 24;

            _deviceRank = devicePriority;
        }

        public IList<ISweepDevice> FilterConfigurableDevices(IEnumerable<ISweepDevice> devices)
        {
            if (devices == null)
            {
                return new List<ISweepDevice>();
            }

            // When the argument is already a List, it is sorted in place and the caller's list is
            // reordered. Other sequences are copied first.
            var sdevices = devices as List<ISweepDevice> ?? devices.ToList();
            sdevices.Sort(SortDevices);

            var filteredDevices = new List<ISweepDevice>();
            // The result is an empty list when there are no devices, otherwise exactly one device.
            var firstDevice = sdevices.FirstOrDefault();
            if (firstDevice != null)
            {
                filteredDevices.Add(firstDevice);
            }

            return filteredDevices;
        }

        private int SortDevices(ISweepDevice x, ISweepDevice y)
        {
            if (x == null)
            {
                return 0;
            }

            if (y == null)
            {
                return -1;
            }

            int xValue, yValue;
            if (!_deviceRank.TryGetValue(x.GetDeviceID().GetHashCode(), out xValue))
            {
                xValue = -1;
            }

            if (!_deviceRank.TryGetValue(y.GetDeviceID().GetHashCode(), out yValue))
            {
                yValue = -1;
            }

            // Negating the comparison sorts in descending order. For Broadcom (24) against Samsung
            // (19), 24.CompareTo(19) gives 1, and 1 * -1 = -1, so Broadcom comes first. Unranked
            // devices at -1 fall behind every ranked one.
            return xValue.CompareTo(yValue) * -1;
        }
    }
}
