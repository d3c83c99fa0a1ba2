/*
 * Holds the payload of a site response: the list of sites and a count read from active_site_count.
 */
namespace RalnoVan.Inssider.Cloud.Models
{
  using System.Collections.Generic;

  using Newtonsoft.Json;

  public class SiteInfoResponseData
  {
    private List<SiteInfo> itsSiteInfoList;
    private int itsActiveSitesCount;
    [JsonProperty("sites")]
    public List<SiteInfo> ItsSiteInfoList { get; set; }

    [JsonProperty("active_site_count")]
    public int ItsActiveSitesCount { get; set; }
  }
}
