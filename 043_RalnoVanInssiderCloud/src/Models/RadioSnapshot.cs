/*
 * Captures a radio's channel and RSSI with a snapshot of each of its BSSIDs; a null list is
 * written as JSON null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalnoVan.Inssider.Cloud.Models
{
    public partial class RadioSnapshot
    {
        [JsonProperty("channel")] public uint ItsChannel { get; set; }
        [JsonProperty("rssi")] public int ItsRssi { get; set; }
        [JsonProperty("bssid_snapshots")] public List<BssidSnapshot> ItsBssidSnapshots { get; set; }         
    }
}
