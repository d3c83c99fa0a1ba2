using System.Collections.Generic;

namespace RalnoVan.Cloud.Models
{
  /// <summary>
  /// The cloud's list of the sites of one team.
  /// </summary>
  public class SiteInfoResponse
  {
    public SiteInfoResponseData data { get; set; }
  }

  public class SiteInfoResponseData
  {
    public List<SiteInfo> sites { get; set; }

    /// <summary>
    /// The number of sites the team has made so far.
    /// </summary>
    public int max_id { get; set; }
  }
}
