namespace RalnoVan.Inssider.Cloud.Models
{
  using System;

  using RalnoVan.WiFi.Core.Interfaces;
  using RalnoVan.WiFi.Interfaces;

  using Newtonsoft.Json;

  /// <summary>
  /// Mirrors BssidMetaData for client devices, but uses client_alias and adds category, IPv4 and
  /// room fields.
  /// </summary>
  public class ClientCloudMetaData
  {
    private long? itsId;
    private string itsAlias;
    private string itsBroadcastName;
    private string itsVendor;
    private string itsModel;
    private string itsDeviceCategory;
    private string itsIpv4Address;
    private long? itsSiteRoomId;
    private bool itsFromCloudFlag;
    private bool itsHasSentSignatureToCloudFlag;
    private IMacAddress itsMacAddress;
    private uint itsTeamId;

    /// <summary>
    /// Gets or sets the database identifier for the Client. Note: If you are setting this after instantiation,
    /// make sure to also set the FromCloudFlag to true.
    /// </summary>
    [JsonProperty("id", Required = Required.AllowNull)]
    public long? ItsId { get; set; }

    /// <summary>
    /// Gets and sets the Client's BSSID
    /// </summary>
    [JsonProperty("mac_address", Required = Required.Always)]
    public UInt64 ItsMacAddressUlongValue { get; set; }

    /// <summary>
    /// Gets or sets the alias.
    /// </summary>
    [JsonProperty("client_alias", NullValueHandling = NullValueHandling.Ignore)]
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
    /// Gets or sets the device category.
    /// </summary>
    [JsonProperty("device_category", NullValueHandling = NullValueHandling.Ignore)]
    public string ItsDeviceCategory { get; set; }

    /// <summary>
    /// Gets or sets the Ipv4 address.
    /// </summary>
    [JsonProperty("ipv4_address", NullValueHandling = NullValueHandling.Ignore)]
    public string ItsIpv4Address { get; set; }

    /// <summary>
    /// Gets or sets the user-assigned site room identifier.
    /// </summary>
    [JsonProperty("user_assigned_site_room_id", NullValueHandling = NullValueHandling.Ignore)]
    public long? ItsSiteRoomId { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the Client's metadata comes from the cloud or not. Note: If you are setting this after instantiation, make sure to also set the ItsId* field before setting this field.
    /// </summary>
    [JsonIgnore]
    public bool ItsFromCloudFlag { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the Client's signature has been sent to the cloud or not
    /// </summary>
    [JsonIgnore]
    public bool ItsHasSentSignatureToCloudFlag { get; set; }
    /// <summary>
    /// The fields below are local only and excluded from JSON both ways.
    /// </summary>
    [JsonIgnore]
    public string ItsMacAddressString { get; set; }
    [JsonIgnore]
    public IMacAddress ItsMacAddress { get; set; }
    [JsonIgnore]
    public uint ItsTeamId { get; set; }
  }
}
