/*
 * Holds the site-level reply: the site id, an optional site visit id, room visits, new client
 * metadata, best bandwidth and user network activities.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalnoVan.Inssider.Cloud.Models
{
    public class SiteResponse
    {
        /// <summary>
        /// Required.Always means a reply without a site_id fails to deserialize, while an absent
        /// site_visit_id simply stays null.
        /// </summary>
        [JsonProperty("site_id", Required = Required.Always)] public long ItsSiteId { get; set; }
        [JsonProperty("site_visit_id", NullValueHandling = NullValueHandling.Ignore)] public long? ItsSiteVisitId { get; set; }
        [JsonProperty("room_visits")] public List<RoomVisitResponse> ItsRoomVisitResponses { get; set; }
        [JsonProperty("new_clients")] public List<ClientCloudMetaData> ItsNewClients { get; set; }
        [JsonProperty("best_bandwidth", NullValueHandling = NullValueHandling.Ignore)] public Bandwidth ItsBestBandwidth { get; set; }
        [JsonProperty("user_network_activities", NullValueHandling = NullValueHandling.Ignore)] public UserNetworkActivities ItsUserNetworkActivities { get; set; }
    }
}
