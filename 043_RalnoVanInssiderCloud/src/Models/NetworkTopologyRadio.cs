/*
 * Describes one radio by name and channel together with its BSSIDs, plus an RSSI, an access point
 * id and a vendor that are held only in memory and never serialized.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalnoVan.Inssider.Cloud.Models
{
    public partial class NetworkTopologyRadio
    {
        [JsonProperty("name")] public string ItsName { get; set; }
        [JsonProperty("channel")] public uint ItsChannel { get; set; }
        [JsonProperty("bssids")] public List<NetworkTopologyBssid> ItsBssids { get; set; }
        [JsonIgnore] public int ItsRssi { get; set; }        
        [JsonIgnore] public int ItsAccessPointId { get; set; }
        [JsonIgnore] public string ItsVendor { get; set; }        
    }
}
