using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalnoVan.Local.Cloud.Models
{
    /// <summary>
    /// The overall response object received after submitting a snapshot session to the back-end servers.
    /// </summary>
    public class SendSiteSnapshotResponse
    {
        /// <summary>
        /// The data denoting the site and all visits, and new clients for the snapshot.
        /// </summary>
        [JsonProperty("data")]
        public SiteResponse ItsData { get; set; }
    }

    /// <summary>
    /// Data regarding a given site returned from the back-end servers after submitting a snapshot session.
    /// </summary>
    public class SiteResponse
    {
        /// <summary>
        /// The database identifier of the site being snapshotted.
        /// </summary>
        [JsonProperty("site_id", Required = Required.Always)]
        public long ItsSiteId { get; set; }

        /// <summary>
        /// The database identifier of site visit for the snapshot.
        /// </summary>
        [JsonProperty("site_visit_id", NullValueHandling = NullValueHandling.Ignore)]
        public long? ItsSiteVisitId { get; set; }

        /// <summary>
        /// The Room visit data for every room associated with the snapshotted site.
        /// </summary>
        [JsonProperty("room_visits")]
        public List<RoomVisitResponse> ItsRoomVisitResponses { get; set; }

        /// <summary>
        /// List of clients having been seen at this site and their associated metadata.
        /// </summary>
        [JsonProperty("new_clients")]
        public List<ClientCloudMetaData> ItsNewClients { get; set; }

        /// <summary>
        /// The best negotiated network capabilities we've seen getting associated with an access point in the given network.
        /// </summary>
        [JsonProperty("best_bandwidth", NullValueHandling = NullValueHandling.Ignore)]
        public Bandwidth ItsBestBandwidth { get; set; }

        /// <summary>
        /// Redundant data about activities performed by a user.
        /// </summary>
        [JsonProperty("user_network_activities", NullValueHandling = NullValueHandling.Ignore)]
        public UserNetworkActivities ItsUserNetworkActivities { get; set; }
    }
}
