using System.Collections.Generic;
using RalnoVan.Inssider.Cloud.Models;
using Newtonsoft.Json;

namespace RalnoVan.Cloud.Models
{
  /// <summary>
  /// A site as the cloud lists it, or one made locally that the cloud does not know yet.
  /// </summary>
  public partial class SiteInfo
  {
    [JsonProperty("id")]
    public long id { get; set; }

    [JsonProperty("name")]
    public string name { get; set; }

    [JsonProperty("intent", NullValueHandling = NullValueHandling.Ignore)]
    public string intent { get; set; }

    [JsonProperty("coordinates", NullValueHandling = NullValueHandling.Ignore)]
    public string ItsSiteCoordinates { get; set; }

    [JsonProperty("rooms")]
    public List<Room> ItsRoomsList { get; set; } = new List<Room>();

    [JsonProperty("bssids", NullValueHandling = NullValueHandling.Ignore)]
    public Dictionary<ulong, string> ItsBssids { get; set; }

    [JsonProperty("user_network_activities", NullValueHandling = NullValueHandling.Ignore)]
    public UserNetworkActivities ItsUserNetworkActivities { get; set; }

    [JsonProperty("best_bandwidth", NullValueHandling = NullValueHandling.Ignore)]
    public Bandwidth ItsBestBandwidth { get; set; }

    [JsonProperty("access_points", NullValueHandling = NullValueHandling.Ignore)]
    public List<NetworkTopologyAccessPoint> ItsAccessPointList { get; set; }

    /// <summary>
    /// The organization (team) the site was listed for; set after the lookup.
    /// </summary>
    [JsonIgnore]
    public uint? ItsOrganization { get; set; }

    /// <summary>
    /// True for a site read from the cloud; a site made locally is false until its first upload.
    /// </summary>
    [JsonIgnore]
    public bool ItsExistsInCloudFlag { get; set; } = true;
  }
}
