using RalnoVan.Diagnostics;
using RalnoVan.Wifi;

namespace RalnoVan.Model.Wifi
{
    /// <summary>
    /// The readings of a span of time: one header per MAC address (its first reading) and one
    /// part per reading, which points at its header.
    /// </summary>
    public class WifiDataContainer
    {
        public WifiDataContainer()
        {
            MyWifiDataHeaderList = new LockingList<IWifiData>();
            MyWifiDataInfoList = new LockingList<UniqueWifiDataPart>();
        }

        public LockingList<IWifiData> MyWifiDataHeaderList { get; set; }

        public LockingList<UniqueWifiDataPart> MyWifiDataInfoList { get; set; }

        // The classic generation's names for the same lists.
        public LockingList<IWifiData> ItsWifiDataHeaderList
        {
            get { return MyWifiDataHeaderList; }
            set { MyWifiDataHeaderList = value; }
        }

        public LockingList<UniqueWifiDataPart> ItsWifiDataInfoList
        {
            get { return MyWifiDataInfoList; }
            set { MyWifiDataInfoList = value; }
        }

        public void Clear()
        {
            MyWifiDataHeaderList.Clear();
            MyWifiDataInfoList.Clear();
        }
    }
}
