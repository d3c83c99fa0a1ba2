/*
 * Maps one site to and from JSON: id, name, BSSIDs seen, topology access points, rooms, client
 * infos, best bandwidth and network activities. Null optional parts are left out when serializing,
 * and the local sent flag never appears in JSON.
 */
namespace RalnoVan.Inssider.Cloud.Models
{
  using System;
  using System.Collections.Generic;

  using Newtonsoft.Json;

  public class SiteInfo
  {
    private long itsSiteId;
    private string itsSiteName;
    private Dictionary<UInt64, string> itsBssidsSeen;
    private List<NetworkTopologyAccessPoint> itsNetworkTopologyAccessPoints;
    private List<Room> itsRooms;
    private List<ClientCloudMetaData> itsClientInfos;
    private Bandwidth itsBestBandwidth;
    private UserNetworkActivities itsUserNetworkActivities;
    private bool itsHasBeenSentFlag;

    /// <summary>
    /// With Populate handling, a JSON object that has no id deserializes to -1 rather than 0. When
    /// serializing, the id is still written, even when it is -1.
    /// </summary>
    [System.ComponentModel.DefaultValue(-1)]
    [JsonProperty("id", DefaultValueHandling = DefaultValueHandling.Populate)]
    public long ItsSiteId { get; set; }

    [JsonProperty("name", NullValueHandling = NullValueHandling.Ignore)]
    public string ItsSiteName { get; set; }

    /// <summary>
    /// Json.NET writes the 64-bit keys as JSON property-name strings and parses them back to UInt64
    /// when reading.
    /// </summary>
    [JsonProperty("bssids")]
    public Dictionary<UInt64, string> ItsBssidsSeen { get; set; }

    [JsonProperty("network_topology_access_points")]
    public List<NetworkTopologyAccessPoint> ItsNetworkTopologyAccessPoints { get; set; }

    [JsonProperty("rooms")]
    public List<Room> ItsRooms { get; set; }

    [JsonProperty("client_infos", NullValueHandling = NullValueHandling.Ignore)]
    public List<ClientCloudMetaData> ItsClientInfos { get; set; }

    [JsonProperty("best_bandwidth", NullValueHandling = NullValueHandling.Ignore)]
    public Bandwidth ItsBestBandwidth { get; set; }

    [JsonProperty("user_network_activities", NullValueHandling = NullValueHandling.Ignore)]
    public UserNetworkActivities ItsUserNetworkActivities { get; set; }
    [JsonIgnore]
    public bool ItsHasBeenSentFlag { get; set; }
  }
}
