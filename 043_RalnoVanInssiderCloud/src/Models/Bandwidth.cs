/*
 * Holds optional upload and download speeds; either one is left out of the JSON when null.
 */
using Newtonsoft.Json;

namespace RalnoVan.Inssider.Cloud.Models
{
    public partial class Bandwidth
    {
        [JsonProperty("upload", NullValueHandling = NullValueHandling.Ignore)] public double? ItsUploadSpeed { get; set; }
        [JsonProperty("download", NullValueHandling = NullValueHandling.Ignore)] public double? ItsDownloadSpeed { get; set; }
    }
}
