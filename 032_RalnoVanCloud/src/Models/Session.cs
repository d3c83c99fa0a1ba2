using System.Collections.Generic;
using RalnoVan.Inssider.Cloud.Models;
using Newtonsoft.Json;

namespace RalnoVan.Cloud.Models
{
  /// <summary>
  /// One visit of a site as it is sent to the cloud: the rooms added and the snapshots taken in
  /// them. A session that could not be sent is cached as its JSON.
  /// </summary>
  public class Session
  {
    [JsonConstructor]
    private Session()
    {
    }

    public Session(uint? teamId)
    {
      ItsTeamId = teamId;
      ItsSiteId = -1;
      ItsRoomSnapshots = new List<RoomSnapshot>();
      ItsNewRooms = new List<Room>();
    }

    [JsonProperty("team_id", NullValueHandling = NullValueHandling.Ignore)]
    public uint? ItsTeamId { get; set; }

    [JsonProperty("app_version", NullValueHandling = NullValueHandling.Ignore)]
    public string ItsAppVersion { get; private set; }

    /// <summary>
    /// -1 while no site is checked in.
    /// </summary>
    [JsonProperty("site_id")]
    public long ItsSiteId { get; set; }

    [JsonProperty("site_name", NullValueHandling = NullValueHandling.Ignore)]
    public string ItsSiteName { get; set; }

    [JsonProperty("site_intent", NullValueHandling = NullValueHandling.Ignore)]
    public string ItsSiteIntent { get; set; }

    [JsonProperty("site_coordinates", NullValueHandling = NullValueHandling.Ignore)]
    public string ItsSiteCoordinates { get; set; }

    /// <summary>
    /// Given by the cloud after the first upload of the visit.
    /// </summary>
    [JsonProperty("visit_id", NullValueHandling = NullValueHandling.Ignore)]
    public long? ItsVisitId { get; set; }

    [JsonProperty("room_snapshots")]
    public List<RoomSnapshot> ItsRoomSnapshots { get; set; }

    /// <summary>
    /// Rooms made during the visit that the cloud does not know yet.
    /// </summary>
    [JsonProperty("new_rooms")]
    public List<Room> ItsNewRooms { get; set; }

    [JsonProperty("best_bandwidth", NullValueHandling = NullValueHandling.Ignore)]
    public Bandwidth ItsBestBandwidth { get; set; }

    [JsonProperty("local_network_details", NullValueHandling = NullValueHandling.Ignore)]
    public LocalNetworkDetails ItsLocalNetworkDetails { get; set; }

    [JsonProperty("access_points", NullValueHandling = NullValueHandling.Ignore)]
    public List<NetworkTopologyAccessPoint> ItsAccessPoints { get; set; }

    /// <summary>
    /// The BSSIDs of the site's topology, each with its SSID.
    /// </summary>
    [JsonProperty("network_topology", NullValueHandling = NullValueHandling.Ignore)]
    public Dictionary<ulong, string> ItsNetworkTopology { get; set; }

    [JsonProperty("client_meta_data", NullValueHandling = NullValueHandling.Ignore)]
    public List<ClientCloudMetaData> ItsClientMetaData { get; set; }

    public void SetAppVersion(string appVersion)
    {
      ItsAppVersion = appVersion;
    }

    /// <summary>
    /// A shallow copy: the caller gives the copy its own lists for one upload.
    /// </summary>
    public Session Clone()
    {
      return (Session)MemberwiseClone();
    }

    public string GetSessionAsJSONString()
    {
      return JsonConvert.SerializeObject(this);
    }
  }
}
