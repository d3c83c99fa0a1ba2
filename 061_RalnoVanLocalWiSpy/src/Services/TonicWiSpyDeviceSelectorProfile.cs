/*
 * Picks one configurable sweep device from those offered. The devices are sorted by a rank table
 * keyed on product id, highest rank first, and only the first entry is returned. The table is
 * built once in the constructor. A device whose product id is absent ranks -1 and sorts after all
 * listed ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Local.WiSpy.Services
{
    [Export(typeof(IConfigurableDevicesSelector<ISweepDevice>))]
    [Export(typeof(TonicWiSpyDeviceSelectorProfile))]
    public class TonicWiSpyDeviceSelectorProfile : IConfigurableDevicesSelector<ISweepDevice>
    {

        /// <summary>
        /// Maps product id to rank; a higher rank is preferred, so the Mini entry (11) beats the
        /// DBx3 entry (7).
        /// </summary>
        readonly Dictionary<int, int> _itsPreferredDeviceList;

        public TonicWiSpyDeviceSelectorProfile()
        {
            _itsPreferredDeviceList = new Dictionary<int, int>
            {
                { (int)DeviceIdentifierStore.DBx3().ItsPid, 7},
                { (int)DeviceIdentifierStore.DBx2().ItsPid, 8},
                { (int)DeviceIdentifierStore.DBx().ItsPid, 9},
                { (int)DeviceIdentifierStore.TwoFourX2().ItsPid, 10},
                { (int)DeviceIdentifierStore.Mini().ItsPid, 11}
            };
        }

        public IList<ISweepDevice> FilterConfigurableDevices(IEnumerable<ISweepDevice> devices)
        {
            if (devices == null)
                return new List<ISweepDevice>();

            // sort the device list
            var deviceList = devices as List<ISweepDevice> ?? devices.ToList();
            // When the caller passed a List, it is sorted in place and the caller sees its order
            // change; other sequences are copied first.
            deviceList.Sort(PreferredDeviceSortComparison);

            // narrow down the device list
            var configurableDeviceList = new List<ISweepDevice>();
            // An empty input gives an empty result; otherwise the result holds exactly one device,
            // the top-ranked one.
            var firstDevice = deviceList.FirstOrDefault();
            if (firstDevice != null)
                configurableDeviceList.Add(firstDevice);

            return configurableDeviceList;
        }

        private int PreferredDeviceSortComparison(ISweepDevice l, ISweepDevice r)
        {
            if (l == null)
                return 0;
            if (r == null)
                return -1;

            int rank;
            if(!_itsPreferredDeviceList.TryGetValue((int)l.ItsDeviceIdentifier.ItsPid, out rank))
                rank = -1;

            int otherRank;
            if (!_itsPreferredDeviceList.TryGetValue((int)r.ItsDeviceIdentifier.ItsPid, out otherRank))
                otherRank = -1;

            // Negating the comparison sorts in descending order. For ranks 11 and 7, CompareTo
            // gives 1, negated to -1, so the rank-11 device comes first.
            return rank.CompareTo(otherRank) * -1;
        }

    }
}
