using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using Newtonsoft.Json;
using System;
using System.Linq;

namespace RalnoVan.Cloud.Models
{
    public partial class BssidMetaData
    {
        private long? _id;
        private string _alias;
        private string _broadcastName;
        private string _vendor;
        private string _model;
        private string _signature;
        private bool _isFromCloud;
        private bool _hasSentSignatureToCloud;
        /// <summary>
        /// Holds the real MAC; the ulong and string properties are views over this one field.
        /// </summary>
        private IMacAddress _macAddress;
        private uint _teamId;

        /// <summary>
        /// Gets or sets the ItsId.
        /// </summary>
        [JsonProperty(PropertyName = "id", Required = Required.AllowNull)]
        public long? ItsId { get { return _id; } set { _id = value; } }

        /// <summary>
        /// Gets or sets the mac address as an unsigned integer.
        /// </summary>
        [JsonProperty(PropertyName = "mac_address", Required = Required.Always)]
        public ulong ItsMacAddressUlongValue
        {
            // A missing address is written as 0, and since the JSON field is always required, 0 is
            // what goes on the wire.
            get { return ItsMacAddress != null ? ItsMacAddress.ItsValue : 0; }
            // Reading JSON always builds a new address, replacing any earlier one.
            set { ItsMacAddress = new MacAddress(value); }
        }

        /// <summary>
        /// Gets or sets the ItsAlias.
        /// </summary>
        [JsonProperty(PropertyName = "ap_alias", NullValueHandling = NullValueHandling.Ignore)]
        public string ItsAlias { get { return _alias; } set { _alias = value; } }

        /// <summary>
        /// Gets or sets the ItsBroadcastName.
        /// </summary>
        [JsonProperty(PropertyName = "broadcast_name", NullValueHandling = NullValueHandling.Ignore)]
        public string ItsBroadcastName { get { return _broadcastName; } set { _broadcastName = value; } }

        /// <summary>
        /// Gets or sets the ItsVendor.
        /// </summary>
        [JsonProperty(PropertyName = "vendor", NullValueHandling = NullValueHandling.Ignore)]
        public string ItsVendor { get { return _vendor; } set { _vendor = value; } }

        /// <summary>
        /// Gets or sets the ItsModel.
        /// </summary>
        [JsonProperty(PropertyName = "model", NullValueHandling = NullValueHandling.Ignore)]
        public string ItsModel { get { return _model; } set { _model = value; } }

        /// <summary>
        /// Gets or sets the ItsSignature.
        /// </summary>
        [JsonProperty(PropertyName = "signature", NullValueHandling = NullValueHandling.Ignore)]
        public string ItsSignature { get { return _signature; } set { _signature = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether the meta data is from the cloud.
        /// </summary>
        [JsonIgnore]
        public bool ItsFromCloudFlag { get { return _isFromCloud; } set { _isFromCloud = value; } }

        /// <summary>
        /// Gets or sets a value indicating whether the AP's full alias and signature has been sent to the cloud.
        /// </summary>
        [JsonIgnore]
        public bool ItsHasSentSignatureToCloudFlag { get { return _hasSentSignatureToCloud; } set { _hasSentSignatureToCloud = value; } }

        /// <summary>
        /// Gets or sets the mac address as a string.
        /// </summary>
        [JsonIgnore]
        public string ItsMacAddressString
        {
            // A string that fails to parse is ignored and the earlier address stays, so callers
            // must check the result instead of relying on an exception.
            set
            {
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
            // Null when no address is set, unlike the numeric form, which gives 0.
            get { return ItsMacAddress != null ? ItsMacAddress.ItsStringValue : null; }
        }

        /// <summary>
        /// Gets or sets the mac address as an IMacAddress.
        /// </summary>
        [JsonIgnore]
        public IMacAddress ItsMacAddress { get { return _macAddress; } set { _macAddress = value; } }
        [JsonIgnore]
        public uint ItsTeamId { get { return _teamId; } set { _teamId = value; } }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="BssidMetaData"/> class.
        /// </summary>
        public BssidMetaData()
        {
            // Newtonsoft calls this parameterless constructor, so objects read from the service
            // are marked as coming from the cloud.
            ItsFromCloudFlag = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BssidMetaData"/> class.
        /// </summary>
        /// <param name="macAddress">The mac address.</param>
        public BssidMetaData(ulong macAddress)
        {
            // Built locally from a scanned address, so the cloud flag is cleared.
            ItsMacAddressUlongValue = macAddress;
            ItsFromCloudFlag = false;
        }
    }
}
