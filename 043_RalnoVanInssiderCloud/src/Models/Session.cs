namespace RalnoVan.Inssider.Cloud.Models
{
  using System.Collections.Generic;

  using RalnoVan.WiFiAnalytics.Models;

  using Newtonsoft.Json;

  /// <summary>
  /// Cloud Session Definition
  /// </summary>
  public class Session
  {
    private string itsAppVersion;

    private uint? itsTeamId;

    private long itsSiteId;

    /// <summary>
    /// Gets or sets the site identifier.
    /// </summary>
    [JsonProperty("site_id", Required = Required.Always)]
    public long ItsSiteId { get; set; }

    /// <summary>
    /// Gets or sets the site visit identifier.
    /// </summary>
    [JsonProperty("site_visit_id", NullValueHandling = NullValueHandling.Ignore)]
    public long? ItsSiteVisitId { get; set; }

    private long? itsSiteVisitId;

    private string itsSiteName;

    private long itsTimestamp;

    private List<RoomSnapshot> itsRoomSnapshots;
    private List<NetworkTopologyAccessPoint> itsNetworkTopologyAccessPoints;
    private List<Room> itsAddedRooms;
    private List<ClientCloudMetaData> itsClientMetaData;
    private Dictionary<ulong, string> itsBssidsSeen;
    private UserNetworkActivities itsUserNetworkActivities;
    private LocalNetworkDetails itsLocalNetworkDetails;

    /// <summary>
    /// Gets or sets the version of the app that produced this session
    /// </summary>
    [JsonProperty("app_version", NullValueHandling = NullValueHandling.Ignore)]
    public string ItsAppVersion { get; set; }

    /// <summary>
    /// Gets or sets the id of the team that produced this session
    /// </summary>
    [JsonProperty("team_id", NullValueHandling = NullValueHandling.Ignore)]
    public uint? ItsTeamId { get; set; }

    /// <summary>
    /// Gets or sets the name of the site
    /// </summary>
    [JsonProperty("site_name", NullValueHandling = NullValueHandling.Ignore)]
    public string ItsSiteName { get; set; }

    /// <summary>
    /// Gets or sets the timestamp of this session
    /// </summary>
    [JsonProperty("timestamp", Required = Required.Always)]
    public long ItsTimestamp { get; set; }

    /// <summary>
    /// Gets or sets the list of room snapshots
    /// </summary>
    [JsonProperty("room_snapshots")]
    public List<RoomSnapshot> ItsRoomSnapshots { get; set; }

    /// <summary>
    /// Gets or sets the list of network topology access points
    /// </summary>
    [JsonProperty("network_topology_access_points")]
    public List<NetworkTopologyAccessPoint> ItsNetworkTopologyAccessPoints { get; set; }

    /// <summary>
    /// Gets or sets the list of rooms added/updated/removed during this site visit
    /// </summary>
    [JsonProperty("added_rooms")]
    public List<Room> ItsAddedRooms { get; set; }

    /// <summary>
    /// Gets or sets the list of client ssids seen during this session
    /// </summary>
    [JsonProperty("client_infos")]
    public List<ClientCloudMetaData> ItsClientMetaData { get; set; }

    /// <summary>
    /// Gets or sets the dictionary of ssids seen during this session
    /// </summary>
    [JsonProperty("bssids_seen")]
    public Dictionary<ulong, string> ItsBssidsSeen { get; set; }

    /// <summary>
    /// The attribute stands above the doc comment, so this summary may not be attached to the
    /// property.
    /// </summary>
    [JsonProperty("user_network_activities", NullValueHandling = NullValueHandling.Ignore)]
    /// <summary>
    /// Gets or sets the user network activities
    /// </summary>
    public UserNetworkActivities ItsUserNetworkActivities { get; set; }

    /// <summary>
    /// Gets or sets the local network details
    /// </summary>
    [JsonProperty("local_network_details", NullValueHandling = NullValueHandling.Ignore)]
    public LocalNetworkDetails ItsLocalNetworkDetails { get; set; }
  }
}
