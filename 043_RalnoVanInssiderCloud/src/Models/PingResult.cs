/*
 * Records one ping: the target domain and round-trip time, both omitted from the JSON when null,
 * and the IPStatus outcome.
 */
using System.Net.NetworkInformation;
using Newtonsoft.Json;

namespace RalnoVan.Inssider.Cloud.Models
{
    public class PingResult
    {
        [JsonProperty("domain", NullValueHandling = NullValueHandling.Ignore)] public string ItsDomain { get; set; }
        [JsonProperty("roundtrip_time", NullValueHandling = NullValueHandling.Ignore)] public long? ItsRoundTripTime { get; set; }
        [JsonProperty("status", NullValueHandling = NullValueHandling.Ignore)] public IPStatus ItsStatus { get; set; }
        /// <summary>
        /// The all-success flag is JsonIgnore, so it never reaches the payload.
        /// </summary>
        [JsonIgnore] public bool ItsAllSuccessFlag { get; set; }
    }
}
