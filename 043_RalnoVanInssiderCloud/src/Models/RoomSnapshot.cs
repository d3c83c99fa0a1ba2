/*
 * Gathers what was measured in one room at one moment, keyed by room id and timestamp: a speed
 * test, channel utilization, radio and neighbor snapshots, domain ping results and a gateway ping.
 * The JsonIgnore fields hold local send state, the visit link and a maximum RSSI, and none of them
 * reaches the JSON.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalnoVan.Inssider.Cloud.Models
{
    public partial class RoomSnapshot
    {
        [JsonProperty("room_id")] public long ItsRoomId { get; set; }
        /// <summary>
        /// Required.Always makes deserialization throw when the timestamp is missing or null.
        /// </summary>
        [JsonProperty("timestamp", Required = Required.Always)] public long ItsTimestamp { get; set; }
        [JsonProperty("room_name", NullValueHandling = NullValueHandling.Ignore)] public string ItsRoomName { get; set; }
        [JsonProperty("speed_test", NullValueHandling = NullValueHandling.Ignore)] public SpeedTestResults ItsSpeedTestResults { get; set; }
        /// <summary>
        /// These three lists have no NullValueHandling, so a null list goes out as an explicit JSON
        /// null, whereas null ping data is omitted.
        /// </summary>
        [JsonProperty("channel_wifi_utilizations")] public List<ChannelUtilizationSnapshot> ItsChannelWiFiUtilizations { get; set; }
        [JsonProperty("radio_snapshots")] public List<RadioSnapshot> ItsRadioSnapshots { get; set; }
        [JsonProperty("neighbor_snapshots")] public List<NeighborSnapshot> ItsNeighborSnapshots { get; set; }
        [JsonProperty("pinged_domains", NullValueHandling = NullValueHandling.Ignore)] public List<PingResult> ItsPingedDomains { get; set; }
        [JsonProperty("local_gateway_test", NullValueHandling = NullValueHandling.Ignore)] public PingResult ItsLocalGatewayTest { get; set; }
        [JsonIgnore] public bool ItsHasBeenSentFlag { get; set; }
        [JsonIgnore] public long ItsRoomVisitId { get; set; }
        [JsonIgnore] public int? ItsMaxNetworkRssi { get; set; }
    }
}
