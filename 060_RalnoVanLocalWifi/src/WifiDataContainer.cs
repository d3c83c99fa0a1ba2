/*
 * Holds two LockingList collections, one of access point headers and one of unique data parts,
 * both created empty at construction.
 */
using RalnoVan.Diagnostics;
using RalnoVan.WiFi;

namespace RalnoVan.Local.Wifi
{
    public class WifiDataContainer
    {
        public LockingList<ChanalyzerAccessPoint> ItsWifiDataHeaderList { get; set; }

        public LockingList<UniqueWifiDataPart> ItsWifiDataInfoList { get; set; }

        public WifiDataContainer()
        {
            ItsWifiDataHeaderList = new LockingList<ChanalyzerAccessPoint>();
            ItsWifiDataInfoList = new LockingList<UniqueWifiDataPart>();
        }

        public void Clear()
        {
            ItsWifiDataHeaderList.Clear();
            // Clear empties the current lists in place rather than replacing them, so anyone
            // holding a reference to either list sees it emptied.
            ItsWifiDataInfoList.Clear();
        }
    }
}
