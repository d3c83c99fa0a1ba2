/*
 * Holds the list of BSSID metadata entries read from a JSON "data" field.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalnoVan.Cloud.Models
{
  public class ApAliasResponse
  {
    [JsonProperty("data")]
    public List<BssidMetaData> ItsBssidMetaDatas { get; set; }
  }
}
