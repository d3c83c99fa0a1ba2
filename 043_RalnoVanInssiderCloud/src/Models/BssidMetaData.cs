namespace RalnoVan.Inssider.Cloud.Models
{
  using System;

  using RalnoVan.WiFi.Core.Interfaces;
  using RalnoVan.WiFi.Interfaces;

  using Newtonsoft.Json;

  /// <summary>
  /// Serves both directions: ap_alias is sent, and id is read back from the cloud.
  /// </summary>
  public class BssidMetaData
  {
    private long? itsId;
    private string itsAlias;
    private string itsBroadcastName;
    private string itsVendor;
    private string itsModel;
    private string itsSignature;
    private bool itsFromCloudFlag;
    private bool itsHasSentSignatureToCloudFlag;
    private IMacAddress itsMacAddress;
    private uint itsTeamId;

    /// <summary>
    /// Gets or sets the database identifier for the BSSID. Note: If you are setting this after instantiation,
    /// make sure to also set the FromCloudFlag to true.
    /// </summary>
    [JsonProperty("id", Required = Required.AllowNull)]
    public long? ItsId { get; set; }

    /// <summary>
    /// Gets and sets the BSSID
    /// </summary>
    [JsonProperty("mac_address", Required = Required.Always)]
    public UInt64 ItsMacAddressUlongValue { get; set; }

    /// <summary>
    /// Gets or sets the alias.
    /// </summary>
    [JsonProperty("ap_alias", NullValueHandling = NullValueHandling.Ignore)]
    public string ItsAlias { get; set; }

    /// <summary>
    /// Gets or sets the broadcast name.
    /// </summary>
    [JsonProperty("broadcast_name", NullValueHandling = NullValueHandling.Ignore)]
    public string ItsBroadcastName { get; set; }

    /// <summary>
    /// Gets or sets the hardware vendor.
    /// </summary>
    [JsonProperty("vendor", NullValueHandling = NullValueHandling.Ignore)]
    public string ItsVendor { get; set; }

    /// <summary>
    /// Gets or sets the hardware model.
    /// </summary>
    [JsonProperty("model", NullValueHandling = NullValueHandling.Ignore)]
    public string ItsModel { get; set; }

    /// <summary>
    /// Gets or sets the hardware signature.
    /// </summary>
    [JsonProperty("signature", NullValueHandling = NullValueHandling.Ignore)]
    public string ItsSignature { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the BSSID's metadata comes from the cloud or not. Note: If you are setting this after instantiation, make sure to also set the ItsId* field before setting this field.
    /// </summary>
    [JsonIgnore]
    public bool ItsFromCloudFlag { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the BSSID's signature has been sent to the cloud or not
    /// </summary>
    [JsonIgnore]
    public bool ItsHasSentSignatureToCloudFlag { get; set; }
    /// <summary>
    /// The fields below are marked JsonIgnore and exist only locally; they never reach or come from
    /// the cloud.
    /// </summary>
    [JsonIgnore]
    public string ItsMacAddressString { get; set; }
    [JsonIgnore]
    public IMacAddress ItsMacAddress { get; set; }
    [JsonIgnore]
    public uint ItsTeamId { get; set; }
  }
}
