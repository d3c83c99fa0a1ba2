/*
 * Carries one BSSID's readings: its MAC address packed into a ulong, its signal strength, its
 * client count and its connected data rate.
 */
using Newtonsoft.Json;

namespace RalnoVan.Inssider.Cloud.Models
{
    public partial class BssidSnapshot
    {
        [JsonProperty("mac_address")] public ulong ItsMacAddressUlongValue { get; set; }
        /// <summary>
        /// Unlike the data rate, a null RSSI or client count is written out as an explicit JSON
        /// null.
        /// </summary>
        [JsonProperty("rssi")] public int? ItsRssi { get; set; }
        [JsonProperty("client_count")] public int? ItsClientCount { get; set; }
        [JsonProperty("connected_data_rate", NullValueHandling = NullValueHandling.Ignore)] public double? ItsConnectedDataRate { get; set; }
        /// <summary>
        /// Name and display SSID are JsonIgnore, so they are never read from or written to the
        /// payload.
        /// </summary>
        [JsonIgnore] public string ItsName { get; set; }
        [JsonIgnore] public string ItsDisplaySsid { get; set; }
    }
}
