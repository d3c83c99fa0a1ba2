using System.Collections.Generic;
using RalnoVan.Inssider.Cloud.Models;

namespace RalnoVan.Cloud.Models
{
  /// <summary>
  /// The cloud's answer to an uploaded session.
  /// </summary>
  public class SendSiteSnapshotResponse
  {
    public SiteSnapshotResponseData data { get; set; }
  }

  /// <summary>
  /// The site and visit the uploaded session was filed under, with one room visit per snapshot.
  /// </summary>
  public class SiteSnapshotResponseData
  {
    public long site_id { get; set; }

    public long? visit_id { get; set; }

    public List<RoomVisitData> room_visits { get; set; } = new List<RoomVisitData>();

    public List<ClientCloudMetaData> client_meta_data { get; set; }

    public UserNetworkActivities user_network_activities { get; set; }

    public Bandwidth best_bandwidth { get; set; }
  }

  /// <summary>
  /// One room visit, matched to its snapshot by the timestamp.
  /// </summary>
  public class RoomVisitData
  {
    public long timestamp { get; set; }

    public long visit_id { get; set; }

    public long room_id { get; set; }
  }
}
