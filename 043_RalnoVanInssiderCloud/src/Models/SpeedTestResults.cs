/*
 * Holds one speed test's download and upload speeds, latency, retry rate and server name. Every
 * field is nullable and dropped from the JSON when null, so a partial result carries only the
 * values it has.
 */
using Newtonsoft.Json;

namespace RalnoVan.Inssider.Cloud.Models
{
    public class SpeedTestResults
    {
        [JsonProperty("download", NullValueHandling = NullValueHandling.Ignore)] public double? ItsDownloadSpeed { get; set; }
        [JsonProperty("upload", NullValueHandling = NullValueHandling.Ignore)] public double? ItsUploadSpeed { get; set; }
        [JsonProperty("latency", NullValueHandling = NullValueHandling.Ignore)] public int? ItsLatency { get; set; }
        [JsonProperty("retry_rate", NullValueHandling = NullValueHandling.Ignore)] public double? ItsRetryRate { get; set; }
        [JsonProperty("server", NullValueHandling = NullValueHandling.Ignore)] public string ItsServer { get; set; }
    }
}
