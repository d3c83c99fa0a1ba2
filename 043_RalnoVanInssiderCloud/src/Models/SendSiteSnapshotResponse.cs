/*
 * Wraps the SiteResponse that sits under the top-level "data" key.
 */
using Newtonsoft.Json;

namespace RalnoVan.Inssider.Cloud.Models
{
    public class SendSiteSnapshotResponse
    {
        [JsonProperty("data")] public SiteResponse ItsData { get; set; }
    }
}
