using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel;

namespace RalnoVan.Local.Cloud.Models
{
    /// <summary>
    /// Class representing site info returned from server.
    /// </summary>
    public class SiteInfoResponse
    {
        /// <summary>
        /// The data returned from server
        /// </summary>
        [JsonProperty("data")]
        public SiteInfoResponseData ItsData { get; set; }
    }

    /// <summary>
    /// Class representing site info data returned from server.
    /// </summary>
    public class SiteInfoResponseData
    {
        /// <summary>
        /// The List of site info objects from the server
        /// </summary>
        [JsonProperty("sites")]
        public List<SiteInfo> ItsSiteInfoList { get; set; }
        /// <summary>
        /// The team's total active site count.
        /// </summary>
        [JsonProperty("active_site_count")]
        public int ItsActiveSitesCount { get; set; }
    }

    /// <summary>
    /// Class representing site info returned from server.
    /// </summary>
    public class SiteInfo
    {
        /// <summary>
        /// The database identifier of the site.
        /// </summary>
        [DefaultValue(-1)]
        [JsonProperty("id", DefaultValueHandling = DefaultValueHandling.Populate)]
        public long ItsSiteId { get; set; }

        /// <summary>
        /// The name of the site.
        /// </summary>
        [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
        public string ItsSiteName { get; set; }

        /// <summary>
        /// The dictionary of MAC addresses (keys) with SSID values seen for this site.
        /// MAC addresses are ulong because there are technical difficulties with JSON serialization
        /// that can be overcome by sending them as ulongs rather than BigIntegers.
        /// </summary>
        [JsonProperty("bssids")]
        public Dictionary<ulong, string> ItsBssidsSeen { get; set; }

        /// <summary>
        /// The List of network topology access point objects.
        /// </summary>
        [JsonProperty("network_topology_access_points")]
        public List<NetworkTopologyAccessPoint> ItsNetworkTopologyAccessPoints { get; set; }

        /// <summary>
        /// The List of room objects.
        /// </summary>
        [JsonProperty("rooms")]
        public List<Room> ItsRooms { get; set; }

        /// <summary>
        /// The List of client info objects.
        /// </summary>
        [JsonProperty("client_infos", NullValueHandling = NullValueHandling.Ignore)]
        public List<ClientCloudMetaData> ItsClientInfos { get; set; }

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

        /// <summary>
        /// Was a snapshot session ever sent with the retrieved data.
        /// </summary>
        [JsonIgnore]
        public bool ItsHasBeenSentFlag { get; set; }

    }
}
