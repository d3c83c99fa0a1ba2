namespace RalnoVan.Inssider.Cloud.Models
{
  using System.Collections.Generic;

  using Newtonsoft.Json;

  /// <summary>
  /// The previous app_metadata when we first rolled out the cloud was not built with
  /// the API in mind and returned:
  /// 
  ///     [
  ///         {
  ///           "ap_alias": "Officenet-5",
  ///           "mac_address": 75695641,
  ///           "signature": "Netgear,NA,AC1750 Smart Wi-Fi Router,Mar_01_2016_v1.0.2.2",
  ///           "vendor": "Netgear",
  ///           "model": "AC1750 Smart Wi-Fi Router"
  ///         }
  ///     ]
  ///     
  /// when the user updated the alias.
  /// 
  /// But when the user was not clear to set an alias, we'd send:
  /// 
  ///     [
  ///         {
  ///           "id": 1069341,
  ///           "alias": null,
  ///           "mac_address": 354268058590859,
  ///           "broadcast_name": null,
  ///           "vendor": null,
  ///           "model": null,
  ///           "ap_device_info": {
  ///           "signature": null
  ///         }
  ///       }
  ///     ]
  /// 
  /// We will now have two models. One for deserialization from the cloud (exposed BssidMetaData), 
  /// and the other (BssidMetaDataCollection) for serializing to the cloud.
  /// 
  /// This renames the POST request to:
  /// 
  ///  - POST /bssid/metadata { ap_device_infos: [list of bssid_metadata objects] }
  /// 
  /// This is similar to the client meta data endpoint.
  /// </summary>
  public class BssidMetaDataCollection
  {
    /// <summary>
    /// The JSON name must stay ap_device_infos, which is what the POST endpoint reads.
    /// </summary>
    private List<BssidMetaData> itsBssidMetaData;

    /// <summary>
    /// Gets or sets the BSSID metadatas.
    /// </summary>
    [JsonProperty("ap_device_infos")]
    public List<BssidMetaData> ItsBssidMetaDatas { get; set; }
  }
}
