/*
 * Records one neighbor's MAC address as a ulong, its RSSI, its primary channel, its channel width
 * text and an optional secondary channel.
 */
using Newtonsoft.Json;

namespace RalnoVan.Inssider.Cloud.Models
{
    public class NeighborSnapshot
    {
        [JsonProperty("mac_address")] public ulong ItsMacAddressUlongValue { get; set; }
        [JsonProperty("rssi")] public int ItsRssi { get; set; }
        [JsonProperty("channel")] public uint ItsChannel { get; set; }
        [JsonProperty("channel_width")] public string ItsChannelWidth { get; set; }
        /// <summary>
        /// This property has no NullValueHandling, so a missing secondary channel is written as
        /// JSON null rather than omitted.
        /// </summary>
        [JsonProperty("secondary_channel")] public uint? ItsSecondaryChannel { get; set; }        
    }
}
