/*
 * Wraps the site list payload under the JSON data key of a response.
 */
namespace RalnoVan.Inssider.Cloud.Models
{
  using Newtonsoft.Json;

  public class SiteInfoResponse
  {
    private SiteInfoResponseData itsData;

    [JsonProperty("data")]
    public SiteInfoResponseData ItsData { get; set; }
  }
}
