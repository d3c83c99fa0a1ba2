using Newtonsoft.Json;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.Inssider.Cloud.Models
{
    /// <summary>
    /// Whether the radio was heard in the 6 GHz band, whose channel numbers repeat those of the
    /// other bands; null when not known. Kept for the room's view, not sent.
    /// </summary>
    public partial class RadioSnapshot
    {
        [JsonIgnore] public bool? Is6Ghz { get; set; }
    }

    /// <summary>
    /// The site map and floor plan the room lies on, as the room snapshot service copies them from
    /// the room; not sent.
    /// </summary>
    public partial class RoomSnapshot
    {
        [JsonIgnore] public long? SiteMapId { get; set; }
        [JsonIgnore] public long? FloorPlanId { get; set; }
    }

    public partial class BssidSnapshot
    {
        public BssidSnapshot()
        {
        }

        /// <summary>
        /// The BSSID as it was heard when the room snapshot was taken: its MAC, signal, client
        /// count, alias and the SSID it shows.
        /// </summary>
        public BssidSnapshot(IBssidDetails bssid)
        {
            ItsMacAddressUlongValue = bssid.ItsBssid.ItsUlongValue;
            ItsRssi = bssid.ItsRssi;
            ItsClientCount = bssid.ItsClientCount;
            ItsName = bssid.ItsAlias;
            ItsDisplaySsid = bssid.ToDisplayString();
        }
    }
}
