/*
 * Maps one room visit from JSON. Newtonsoft throws when "timestamp" is absent or null, and a null
 * room name is left out when writing.
 */
using Newtonsoft.Json;

namespace RalnoVan.Local.Cloud.Models
{
    public class RoomVisitResponse
    {
        [JsonProperty("id")] public long ItsId { get; set; }

        [JsonProperty("timestamp", Required = Required.Always)]
        public long ItsTimestamp { get; set; }

        [JsonProperty("room_id")] public long ItsRoomId { get; set; }

        [JsonProperty("room_name", NullValueHandling = NullValueHandling.Ignore)]
        public string? ItsRoomName { get; set; }
    }
}
