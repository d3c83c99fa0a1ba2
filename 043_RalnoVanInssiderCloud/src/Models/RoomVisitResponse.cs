/*
 * Reads a room visit entry from a reply: the visit id, timestamp, room id and optional room name.
 */
using Newtonsoft.Json;

namespace RalnoVan.Inssider.Cloud.Models
{
    public class RoomVisitResponse
    {
        [JsonProperty("id")] public long ItsId { get; set; }
        /// <summary>
        /// Deserialization throws if the timestamp is missing or null.
        /// </summary>
        [JsonProperty("timestamp", Required = Required.Always)] public long ItsTimestamp { get; set; }
        [JsonProperty("room_id")] public long ItsRoomId { get; set; }
        [JsonProperty("room_name", NullValueHandling = NullValueHandling.Ignore)] public string ItsRoomName { get; set; }
    }
}
