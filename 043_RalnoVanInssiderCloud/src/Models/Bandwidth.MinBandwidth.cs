using Newtonsoft.Json;

namespace RalnoVan.Inssider.Cloud.Models
{
    public partial class Bandwidth
    {
        /// <summary>
        /// The lowest speeds the cloud has seen for the site; null until it reports them.
        /// </summary>
        [JsonProperty("min_bandwidth", NullValueHandling = NullValueHandling.Ignore)] public Bandwidth ItsMinBandwidth { get; set; }
    }
}
