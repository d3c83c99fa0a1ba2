using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using Newtonsoft.Json;

namespace RalnoVan.Local.Cloud.Models
{
    /// <summary>
    /// Class representing the cloud meta data for a client.
    /// </summary>
    public class ClientCloudMetaData
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public ClientCloudMetaData() {}

        /// <summary>
        /// MAC Address constructor
        /// </summary>
        /// <param name="macAddress">The client's MAC address</param>
        public ClientCloudMetaData(ulong macAddress)
        {
            // This goes through the numeric setter, so ItsMacAddress is created as well.
            ItsMacAddressUlongValue = macAddress;
        }

        /// <summary>
        /// The database identifier of client.
        /// </summary>
        [JsonProperty("id", Required = Required.AllowNull)]
        public long? ItsId { get; set; }
        /// <summary>
        /// The ulong value of MAC address.
        /// </summary>
        [JsonProperty("mac_address", Required = Required.Always)]
        public ulong ItsMacAddressUlongValue {
            // When no MAC address object is set this returns 0, and because the property is
            // Required.Always a 0 is still serialized rather than left out.
            get
            {
                if (ItsMacAddress != null)
                {
                    return ItsMacAddress.ItsUlongValue;
                }

                return 0;
            }
            set
            {
                // Setting the numeric value always replaces ItsMacAddress with a new MacAddress.
                // JSON deserialization fills the interface property through this setter.
                ItsMacAddress = new MacAddress(value);
            }
        }

        /// <summary>
        /// The client's alias
        /// </summary>
        [JsonProperty("client_alias", NullValueHandling = NullValueHandling.Ignore)]
        public string ItsAlias { get; set; }
        /// <summary>
        /// The client's broadcast name
        /// </summary>
        [JsonProperty("broadcast_name", NullValueHandling = NullValueHandling.Ignore)]
        public string ItsBroadcastName { get; set; }
        /// <summary>
        /// The client's vendor
        /// </summary>
        [JsonProperty("vendor", NullValueHandling = NullValueHandling.Ignore)]
        public string ItsVendor { get; set; }
        /// <summary>
        /// The client's model
        /// </summary>
        [JsonProperty("model", NullValueHandling = NullValueHandling.Ignore)]
        public string ItsModel { get; set; }
        /// <summary>
        /// The client's device category
        /// </summary>
        [JsonProperty("device_category", NullValueHandling = NullValueHandling.Ignore)]
        public string ItsDeviceCategory { get; set; }
        /// <summary>
        /// The client's IPv4 address
        /// </summary>
        [JsonProperty("ipv4_address", NullValueHandling = NullValueHandling.Ignore)]
        public string ItsIpv4Address { get; set; }
        /// <summary>
        /// The identifier for the site-room the client is assigned to.
        /// </summary>
        [JsonProperty("user_assigned_site_room_id", NullValueHandling = NullValueHandling.Ignore)]
        public long? ItsSiteRoomId { get; set; }

        /// <summary>
        /// The IMacAddress version of the client's MAC address.
        /// </summary>
        [JsonIgnore]
        public IMacAddress ItsMacAddress { get; set; }
    }
}
