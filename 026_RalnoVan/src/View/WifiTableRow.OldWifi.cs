using System.ComponentModel;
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
