namespace RalnoVan.Inssider.Cloud.Models
{
  using System.Collections.Generic;

  using Newtonsoft.Json;

  /// <summary>
  /// POST /bssid/metadata returns:
  ///   { data: [{...}] } // HTTP Status = 200, success
  ///   { error: 'my error message' } // HTTP Status = 400, error
  ///   { errors: [ {'error': 'my error message', 'bssid': '', 'ssid: ''}] } // HTTP Status = 400, error
  /// </summary>
  public class ApAliasResponse
  {
    /// <summary>
    /// Only the data array is mapped; the error and errors bodies of a 400 response leave this list
    /// null.
    /// </summary>
    private List<BssidMetaData> itsList;

    /// <summary>
    /// Gets or sets the individual response messages, one for each of the Ap Alias updates attempted.
    /// </summary>
    [JsonProperty("data")]
    public List<BssidMetaData> ItsBssidMetaDatas { get; set; }
  }
}
