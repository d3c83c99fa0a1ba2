/*
 * Maps one network topology access point to and from JSON: an integer id, an alias, an optional
 * vendor and its radios. The class is partial.
 */
namespace RalnoVan.Inssider.Cloud.Models
{
  using System.Collections.Generic;

  using Newtonsoft.Json;

  /// <summary>
  /// Network Topology Access Point data
  /// </summary>
  public partial class NetworkTopologyAccessPoint
  {
    private int itsId;
    private string itsAlias;
    private string itsVendor;
    private List<NetworkTopologyRadio> itsRadios;

    [JsonProperty("access_point_id")]
    public int ItsId { get; set; }

    [JsonProperty("ap_alias")]
    public string ItsAlias { get; set; }

    /// <summary>
    /// A null vendor is left out when serializing instead of being written as null.
    /// </summary>
    [JsonProperty("ap_vendor", NullValueHandling = NullValueHandling.Ignore)]
    public string ItsVendor { get; set; }

    [JsonProperty("radios")]
    public List<NetworkTopologyRadio> ItsRadios { get; set; }
  }
}
