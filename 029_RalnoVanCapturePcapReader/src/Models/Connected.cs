/*
 * Holds an optional data rate read from the JSON key data_rate.
 */
using Newtonsoft.Json;

namespace RalnoVan.Capture.PcapReader.Models
{
    public class Connected
    {
        [JsonProperty("data_rate")]
        public int? ItsDataRate { get; set; }
    }
}
