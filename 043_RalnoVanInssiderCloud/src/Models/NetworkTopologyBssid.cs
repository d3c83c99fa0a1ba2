/*
 * Describes one BSSID in the network topology: its SSID, its MAC address as a ulong, security
 * text, minimum basic and maximum data rates, a list of PHY types, channel width, and optional
 * secondary channel, MCS support and spatial stream values.
 */
using System.Collections.Generic;
using RalnoVan.WiFi.Core;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Interfaces;
using Newtonsoft.Json;

namespace RalnoVan.Inssider.Cloud.Models
{
    public partial class NetworkTopologyBssid
    {
        [JsonProperty("ssid")] public string ItsSsid { get; set; }
        [JsonProperty("mac_address")] public ulong ItsMacAddressUlongValue { get; set; }
        [JsonProperty("security")] public string ItsSecurity { get; set; }
        [JsonProperty("min_basic_rate")] public double ItsMinBasicRate { get; set; }
        [JsonProperty("max_data_rate")] public double ItsMaxDataRate { get; set; }
        [JsonProperty("phy_types")] public List<string> ItsPhyTypes { get; set; }        
        [JsonProperty("channel_width")] public string ItsChannelWidth { get; set; }
        /// <summary>
        /// Only the secondary channel is dropped from the output when null; null MCS support and
        /// spatial streams are written as JSON null.
        /// </summary>
        [JsonProperty("secondary_channel", NullValueHandling = NullValueHandling.Ignore)] public uint? ItsSecondaryChannel { get; set; }
        [JsonProperty("mcs_support")] public uint? ItsMcsSupport { get; set; }
        [JsonProperty("spatial_streams")] public uint? ItsSpatialStreams { get; set; }
        /// <summary>
        /// This IMacAddress is kept out of the JSON and has a private setter, so only the class
        /// itself can assign it; setting ItsMacAddressUlongValue does not update it.
        /// </summary>
        [JsonIgnore] public IMacAddress ItsMacAddress { get; private set; }
    }
}
