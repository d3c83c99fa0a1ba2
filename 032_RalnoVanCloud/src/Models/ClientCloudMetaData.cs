/*
 * Carries one client device's metadata to and from a cloud JSON payload, keyed by MAC address.
 * Both the numeric mac_address field and the string form read and write the same IMacAddress, so
 * setting either one changes what the other returns. Properties marked JsonIgnore, such as the
 * flags and the team id, stay local and never appear in the JSON.
 */
using System;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using Newtonsoft.Json;

namespace RalnoVan.Cloud.Models
{
  public partial class ClientCloudMetaData
  {
    public ClientCloudMetaData()
    {
      ItsFromCloudFlag = false;
    }

    public ClientCloudMetaData(ulong macAddress)
    {
      ItsMacAddressUlongValue = macAddress;
      ItsFromCloudFlag = false;
    }

    #region -- Public properties --

    /// <summary>
    /// The id key must be present in incoming JSON but may be null.
    /// </summary>
    [JsonProperty("id", Required = Required.AllowNull)]
    public long? ItsId { get; set; }

    /// <summary>
    /// Deserialization throws when the mac_address key is absent.
    /// </summary>
    [JsonProperty("mac_address", Required = Required.Always)]
    public UInt64 ItsMacAddressUlongValue
    {
      get
      {
        IMacAddress macAddress = ItsMacAddress;
        // Yields 0 when ItsMacAddress is null.
        return macAddress?.ItsUlongValue ?? 0;
      }
      set
      {
        ItsMacAddress = new MacAddress(value);
      }
    }

    /// <summary>
    /// Null text fields are left out when serializing and are not assigned when deserializing.
    /// </summary>
    [JsonProperty("client_alias", NullValueHandling=NullValueHandling.Ignore)]
    public string ItsAlias { get; set; }
    [JsonProperty("broadcast_name", NullValueHandling=NullValueHandling.Ignore)]
    public string ItsBroadcastName { get; set; }
    [JsonProperty("vendor", NullValueHandling=NullValueHandling.Ignore)]
    public string ItsVendor { get; set; }
    [JsonProperty("model", NullValueHandling=NullValueHandling.Ignore)]
    public string ItsModel { get; set; }
    [JsonProperty("device_category", NullValueHandling=NullValueHandling.Ignore)]
    public string ItsDeviceCategory { get; set; }
    [JsonProperty("ipv4_address", NullValueHandling=NullValueHandling.Ignore)]
    public string ItsIpv4Address { get; set; }
    [JsonProperty("user_assigned_site_room_id", NullValueHandling=NullValueHandling.Ignore)]
    public long? ItsSiteRoomId { get; set; }

    [JsonIgnore]
    public bool ItsFromCloudFlag { get; set; }

    [JsonIgnore]
    public bool ItsHasSentSignatureToCloudFlag { get; set; }
    
    #endregion

    #region -- Ignored properties --

    [JsonIgnore]
    public string ItsMacAddressString
    {
      get
      {
        IMacAddress macAddress = ItsMacAddress;
        return macAddress?.ItsStringValue;
      }
      set
      {
        // A string that the MacAddress constructor rejects with ArgumentException or
        // FormatException is ignored, so the previous address stays in place.
        try
        {
          ItsMacAddress = new MacAddress(value);
        }
        catch (ArgumentException)
        {
        }
        catch (FormatException)
        {
        }
      }
    }

    [JsonIgnore]
    public IMacAddress ItsMacAddress { get; set; }

    [JsonIgnore]
    public uint ItsTeamId { get; set; }
    #endregion
  }
}
