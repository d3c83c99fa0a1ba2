/*
 * Maps a room's JSON room_id and room_name fields to an id and name.
 */
using Newtonsoft.Json;

namespace RalnoVan.Capture.PcapReader.Models
{
    public class FileRoom
    {
        [JsonProperty("room_id")]
        public int ItsId { get; set; }

        [JsonProperty("room_name")]
        public string ItsRoomName { get; set; }
    }
}
