using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.Inssider.Cloud.Models
{
    /// <summary>
    /// The MAC and model the topology translation (NetworkTopologyTranslationService) carries with
    /// an access point; not sent.
    /// </summary>
    public partial class NetworkTopologyAccessPoint
    {
        [JsonIgnore] public string MacAddress { get; set; }
        [JsonIgnore] public string Model { get; set; }
    }

    public partial class NetworkTopologyRadio
    {
        public NetworkTopologyRadio()
        {
        }

        /// <summary>
        /// A radio of the site topology as it was heard: its name, channel, band, strongest signal
        /// and each of its BSSIDs.
        /// </summary>
        public NetworkTopologyRadio(IApRadioDetails radio)
        {
            ItsName = radio.ItsName;
            ItsChannel = radio.ItsChannelInfo?.ItsNumber ?? 0;
            ItsRssi = radio.ItsMaxRssi ?? 0;
            ItsBand = radio.ItsChannelInfo?.ItsBand;
            ItsBssids = radio.ItsBssidCollection.Values.Select(bssid => new NetworkTopologyBssid(bssid)).ToList();
        }

        /// <summary>The MAC of the access point the radio belongs to; not sent.</summary>
        [JsonIgnore] public string AccessPointMacAddress { get; set; }

        /// <summary>
        /// The band the radio was heard on; null for a radio read from the cloud, whose band
        /// follows from its channel (see TopologyOlderNames.Band).
        /// </summary>
        [JsonIgnore] public ChannelBand? ItsBand { get; set; }
    }

    public partial class NetworkTopologyBssid
    {
        public NetworkTopologyBssid()
        {
        }

        /// <summary>A BSSID of the site topology as it was heard.</summary>
        public NetworkTopologyBssid(IBssidDetails bssid)
        {
            ItsSsid = bssid.ItsSsid;
            ItsMacAddressUlongValue = bssid.ItsBssid.ItsUlongValue;
            ItsMaxDataRate = bssid.ItsMaxDataRate;
            ItsPhyTypes = bssid.ItsPhyType.ToString().Split(new[] { '/' }, System.StringSplitOptions.RemoveEmptyEntries).ToList();
            ItsChannelWidth = bssid.ItsChannelInfo?.ItsChannelWidth.ToString();
            ItsMcsSupport = bssid.ItsMaxMcsIndex;
            ItsSpatialStreams = bssid.ItsSpatialStreamCount;
        }

        // What the older topology carried with each BSSID and the topology translation copies into
        // the Wi-Fi model; not sent, so null or empty for a BSSID read from the cloud.
        [JsonIgnore] public List<double> LastStartupTime { get; set; } = new List<double>();
        [JsonIgnore] public string MethodOfDiscovery { get; set; }
        [JsonIgnore] public int? Channel { get; set; }
        [JsonIgnore] public int? BaseChannel { get; set; }
        [JsonIgnore] public int? PrimaryChannel { get; set; }
    }
}
