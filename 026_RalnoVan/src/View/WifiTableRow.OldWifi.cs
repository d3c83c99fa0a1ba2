using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using RalnoVan.Model.Wifi;
using RalnoVan.WiFi.Models;

namespace RalnoVan.View
{
    /// <summary>
    /// The names the oldest networks table (026 NetworkGridUnit) binds and reads the row by, as 082's row
    /// had them: the graph tick, the radio's MAC address and the SSID. Each is the row's own value.
    /// </summary>
    public partial class WifiTableRow
    {
        public bool Graph
        {
            get { return ItsGraphFlag; }
            set { ItsGraphFlag = value; }
        }

        public MacAddress MacAddress => new MacAddress(ItsRadioMacUlong);

        public string Ssid => ItsSsidString;

        /// <summary>
        /// The oldest time-course graph's names (026 NetworkGraphUnit): the row's colour, its SSIDs and its
        /// readings, one per RSSI sample its group's access points hold.
        /// </summary>
        public Color MyColor => Color.FromArgb(ItsColor.A, ItsColor.R, ItsColor.G, ItsColor.B);

        public string MySsid => ItsSsidString;

        public IEnumerable<IWifiData> MyNetworkDataList =>
            ItsNetworkDataGroup.ItsMembers.SelectMany(ap => ap.GetRssiHistorySinceTimeThreshold(System.DateTime.MinValue)
                .Select(sample => (IWifiData)new RalnoVan.Wifi.WifiData { ItsSsid = ap.ItsSsid, ItsRssi = sample.Value, ItsTimestamp = sample.Key }));
    }

    /// <summary>
    /// The older names the oldest networks table reads a MAC address, its list's sort and a tick's row by.
    /// </summary>
    public static class WifiTableOldWifiNames
    {
        extension(MacAddress mac)
        {
            public long MyValue => (long)mac.Value;
        }

        extension<T>(SortableBindingList<T> list)
        {
            public ListSortDirection MySortDirection
            {
                get { return list.ItsSortDirection; }
                set { list.ItsSortDirection = value; }
            }

            public string MySortColumn
            {
                get { return list.ItsSortColumn; }
                set { list.ItsSortColumn = value; }
            }
        }

        extension(ApCheckedEventArgs e)
        {
            public WifiTableRow MyWifiTableRow => e.ItsWifiTableRow;
        }
    }
}
