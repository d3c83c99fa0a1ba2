/*
 * Holds a minimum required bandwidth and a list of activity-level strings exchanged as JSON, plus
 * six activity flags that stay local.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.Inssider.Cloud.Models
{
    /// <summary>
    /// It derives from NotificationObject, but these auto-properties raise no change notification
    /// themselves.
    /// </summary>
    public class UserNetworkActivities : NotificationObject
    {
        [JsonProperty("minimum_required_bandwidth", NullValueHandling = NullValueHandling.Ignore)] public Bandwidth ItsMinimumBandwidth { get; set; }
        [JsonProperty("activity_levels", NullValueHandling = NullValueHandling.Ignore)] public List<string> ItsActivityLevels { get; set; }
        /// <summary>
        /// The six flags are JsonIgnore, so they are neither read nor written; setting one does not
        /// update ItsActivityLevels.
        /// </summary>
        [JsonIgnore] public bool ItsBrowsingActivityFlag { get; set; }
        [JsonIgnore] public bool ItsMusicActivityFlag { get; set; }
        [JsonIgnore] public bool ItsGamingActivityFlag { get; set; }
        [JsonIgnore] public bool ItsHdVideoActivityFlag { get; set; }
        [JsonIgnore] public bool Its4KVideoActivityFlag { get; set; }
        [JsonIgnore] public bool ItsVideoConfActivityFlag { get; set; }
    }
}
