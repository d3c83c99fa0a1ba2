using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace RalnoVan.Local.Cloud.Models
{
    /// <summary>
    /// Network topology class...
    /// </summary>
    public class NetworkTopologyAccessPoint
    {
        /// <summary>
        /// The database id of this access point.
        /// </summary>
        [JsonProperty("access_point_id")]
        public int ItsId { get; set; }

        /// <summary>
        /// The alias for this access point; either user-defined or default alias.
        /// </summary>
        [JsonProperty("ap_alias")]
        public string ItsAlias { get; set; }

        /// <summary>
        /// The vendor for this access point; may not be applicable.
        /// </summary>
        [JsonProperty("ap_vendor", NullValueHandling = NullValueHandling.Ignore)]
        public string ItsVendor { get; set; }

        /// <summary>
        /// The list of network topology radios.
        /// </summary>
        [JsonProperty("radios")]
        public List<NetworkTopologyRadio> ItsRadios { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public NetworkTopologyAccessPoint()
        {
            // The list starts empty, so a JSON object without "radios" still gives a non-null
            // list.
            ItsRadios = new List<NetworkTopologyRadio>();
        }
    }

    /// <summary>
    /// A topology radio built from a radio group. Vendor, RSSI and access-point id are kept locally
    /// and never serialized.
    /// </summary>
    public class NetworkTopologyRadio
    {
        [JsonProperty("name")]
        public string ItsName { get; set; }
        [JsonProperty("channel")]
        public uint ItsChannel { get; set; }

        [JsonProperty("bssids")]
        public List<NetworkTopologyBssid> ItsBssids { get; set; }

        /// <summary>
        /// The RSSI. Not sent with JSON, but can be used when we need to send it up.
        /// </summary>
        [JsonIgnore]
        public int ItsRssi { get; set; }
        /// <summary>
        /// Access point db table row.
        /// </summary>
        [JsonIgnore]
        public int ItsAccessPointId { get; set; }
        /// <summary>
        /// The vendor associated with this radio.
        /// </summary>
        [JsonIgnore]
        public string ItsVendor { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public NetworkTopologyRadio(RalnoVan.WiFi.Models.RadioGroup radioGroup)
        {
            // A null group leaves every property at its default, including a null ItsBssids.
            if (radioGroup == null)
            {
                return;
            }

            //These static properties are technically incorrect, but will have to do for now.
            var first = radioGroup.ItsMembers.First();
            // Vendor and channel come from the first member only. First() throws when the group
            // has no members.
            ItsVendor = first.ItsVendorName;
            ItsChannel = first.ItsChannelNumber;

            // The list is pre-sized to the member count because exactly one entry is added per
            // member.
            ItsBssids = new List<NetworkTopologyBssid>(radioGroup.ItsMembers.Count);

            foreach (var bssid in radioGroup.ItsMembers)
            {
                ItsBssids.Add(new NetworkTopologyBssid(bssid));
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public NetworkTopologyRadio()
        {
        }
    }

    /// <summary>
    /// One BSSID within a topology radio. It keeps the numeric MAC for JSON and an IMacAddress
    /// object for local use in step with each other.
    /// </summary>
    public class NetworkTopologyBssid
    {
        [JsonProperty("ssid")]
        public string ItsSsid { get; set; }

        [JsonProperty("mac_address")]
        public ulong ItsMacAddressUlongValue
        {
            get
            {
                return _macAddressUlongValue;
            }
            set
            {
                // Every set, including those during deserialization, rebuilds ItsMacAddress so
                // that the two forms stay consistent.
                _macAddressUlongValue = value;
                ItsMacAddress = new WiFi.Models.MacAddress(value);
            }
        }

        [JsonProperty("security")]
        public string ItsSecurity { get; set; }

        [JsonProperty("min_basic_rate")]
        public double ItsMinBasicRate { get; set; }
        [JsonProperty("max_data_rate")]
        public double ItsMaxDataRate { get; set; }
        [JsonProperty("phy_types")]
        public List<string> ItsPhyTypes { get; set; }
        [JsonProperty("channel_width")]
        public string ItsChannelWidth { get; set; }
        [JsonProperty("secondary_channel", NullValueHandling = NullValueHandling.Ignore)]
        public uint? ItsSecondaryChannel { get; set; }
        [JsonProperty("mcs_support")]
        public uint? ItsMcsSupport { get; set; }
        [JsonProperty("spatial_streams")]
        public uint? ItsSpatialStreams { get; set; }

        #region WiNetTopOnly

        [JsonIgnore]
        public WiFi.Interfaces.IMacAddress ItsMacAddress { get; private set; }
        
        private ulong _macAddressUlongValue;
        #endregion

        public NetworkTopologyBssid(WiFi.Interfaces.IAccessPoint bssid)
        {
            //We "need" all the following stuff for the snapshot.
            ItsSsid = bssid.ItsSsid;
            ItsMacAddress = bssid.ItsBssid;
            // This assignment runs the setter, so ItsMacAddress is replaced by a new MacAddress
            // made from the same numeric value.
            ItsMacAddressUlongValue = ItsMacAddress.ItsUlongValue;
            ItsSecurity = bssid.ItsSecurityString;
            ItsMinBasicRate = bssid.ItsMinDataRate;
            ItsMaxDataRate = bssid.ItsMaxDataRate;
            ItsPhyTypes = bssid.ItsPhyTypes;
            ItsChannelWidth = bssid.ItsChannelWidth.ToString();
            ItsSecondaryChannel = bssid.ItsSecondaryChannel;
            // Zero counts as unknown and leaves the nullable field null, so the null is serialized
            // rather than a 0.
            if (bssid.ItsPhyTypeSettings.ItsAcStyleMcsIndex > 0)
            {
                ItsMcsSupport = bssid.ItsPhyTypeSettings.ItsAcStyleMcsIndex;
            }
            if (bssid.ItsPhyTypeSettings.ItsStreamCount > 0)
            {
                ItsSpatialStreams = bssid.ItsPhyTypeSettings.ItsStreamCount;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public NetworkTopologyBssid()
        {
        }
    }
}
