using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// One BSSID heard on the air, with its network (ESSID), radio, channel and clients. The
    /// alias members of IBssidDetails all read and write the members they stand for.
    /// </summary>
    public class BssidDetails : BaseDeviceDetails, IBssidDetails
    {
        private readonly ConcurrentDictionary<ulong, IClientDetails> _clients = new ConcurrentDictionary<ulong, IClientDetails>();
        private readonly PhyTypeInfo _phyTypeInfo = new PhyTypeInfo();
        private PhyTypes _lastPacketPhyType;
        private string _essidName;

        public BssidDetails(IMacAddress macAddress, string vendor) : base(macAddress, vendor)
        {
            ItsBasicRateSet = new List<double>();
            ItsChannelInfo = new ChannelInfo();
        }

        /// <summary>
        /// A BSSID known by the numeric form of its MAC (as the metadata file keys it).
        /// </summary>
        /// <exception cref="ArgumentOutOfRangeException">The value does not fit in 48 bits.</exception>
        public BssidDetails(ulong macAddress, string vendor) : this(ToMacAddress(macAddress), vendor)
        {
        }

        private static IMacAddress ToMacAddress(ulong macAddress)
        {
            if (macAddress > 0xFFFFFFFFFFFFUL)
            {
                throw new ArgumentOutOfRangeException(nameof(macAddress), macAddress, "a MAC address has 48 bits");
            }
            return new MacAddress(macAddress);
        }

        public IMacAddress ItsBssid => ItsMacAddress;
        public IMacAddress Mac => ItsMacAddress;

        public string ItsVendorName { get => ItsVendor; set => ItsVendor = value; }
        public string ItsVendorname { get => ItsVendor; set => ItsVendor = value; }

        public string ItsAlias { get; set; }
        public string ItsBroadcastName { get; set; }

        public string VendorName { get => ItsVendor; set => ItsVendor = value; }
        public string AliasName { get => ItsAlias; set => ItsAlias = value; }
        public string BroadcastName { get => ItsBroadcastName; set => ItsBroadcastName = value; }
        public string ApMakeModel { get; set; }

        /// <summary>
        /// The alias when one is given, else the SSID; setting it sets the alias.
        /// </summary>
        public string AliasOrSsid
        {
            get { return String.IsNullOrEmpty(ItsAlias) ? ItsSsid : ItsAlias; }
            set { ItsAlias = value; }
        }

        public string ItsSsid { get; set; }
        public string ItsBssSsid => ItsSsid;

        /// <summary>
        /// The ESSID name: the one given, else the SSID heard.
        /// </summary>
        public string ItsEssidName { get => _essidName ?? ItsSsid; set => _essidName = value; }
        public string ItsEssidAsString { get => ItsEssidName; set => ItsEssidName = value; }

        public IEssidDetails ItsEssidDetails { get; set; }
        public IEssidDetails ItsEssid { get => ItsEssidDetails; set => ItsEssidDetails = value; }
        public IEssidDetails ParentEssid => ItsEssidDetails;

        public IApRadioDetails ItsStationRadio { get; private set; }
        public IApRadioDetails ItsRadio => ItsStationRadio;
        public IApRadioDetails ParentRadio => ItsStationRadio;

        public void SetParentRadio(IApRadioDetails radio)
        {
            ItsStationRadio = radio;
        }

        public ChannelInfo ItsChannelInfo { get; set; }
        public ChannelInfo ItsChannel => ItsChannelInfo;
        public Channel Channel => ItsChannelInfo?.ItsChannel;

        public bool ItsConnectedFlag { get; set; }
        public bool IsConnected { get => ItsConnectedFlag; set => ItsConnectedFlag = value; }

        public ConcurrentDictionary<ulong, IClientDetails> ItsClientCollection => _clients;
        public int ItsClientCount => _clients.Count;

        public PhyTypeInfo ItsPhyType => _phyTypeInfo;

        /// <summary>
        /// Setting it also adds the standard to ItsPhyType.
        /// </summary>
        public PhyTypes ItsLastPacketPhyType
        {
            get { return _lastPacketPhyType; }
            set
            {
                _lastPacketPhyType = value;
                _phyTypeInfo.AddPhyType(value);
            }
        }

        public WlanEncryptionTypes ItsSecurityType { get; set; }
        public List<double> ItsBasicRateSet { get; }

        public double ItsMaxDataRate { get; set; }
        public WiFiEvents ItsMaxDataRateWiFiEvent { get; set; }
        public uint? ItsMaxMcsIndex { get; set; }
        public uint? ItsSpatialStreamCount { get; set; }

        public double ItsMaxAirTimePercentage { get; set; }
        public double ItsNetStumblerChannelUtilization { get; set; }
        public DateTime ItsMessageTimeStamp { get; set; }

        public double ItsPercentage { get; set; }
        public int? ItsPacketCountOnChannel { get; set; }
        public double? ItsChannelUtilization { get; set; }
        public ConnectionType ItsConnectionType { get; set; } = ConnectionType.WLan;

        public string ToDisplayString()
        {
            return ItsSsid;
        }

        public void TrimTimeSegments(DateTime trimDateTime)
        {
            TrimOldData(trimDateTime);
        }

        /// <summary>
        /// Counts the BSSID's own packets and those of its clients between the two times.
        /// </summary>
        public void UpdatePacketsFromSourceForTime(DateTime startTime, DateTime endTime)
        {
            UpdatePacketCountForTime(startTime, endTime);
            foreach (var client in _clients.Values)
            {
                client.UpdatePacketCountForTime(startTime, endTime);
            }
        }

        // Names the snapshot reader (029) uses.
        public string Ssid { get => ItsSsid; set => ItsSsid = value; }
        public ChannelInfo ChannelInfo { get => ItsChannelInfo; set => ItsChannelInfo = value; }
        public int? Rssi { get => ItsRssi; set => ItsRssi = value; }
        public int RssiRange { get; set; }
        public double NoiseDbm { get; set; }
        public List<double> NoiseDbmHistory { get; set; }
        public DateTime FirstTimestamp { get; set; }
        public DateTime LatestTimestamp { get => ItsLastSeenDateTime; set => ItsLastSeenDateTime = value; }

        /// <summary>
        /// The PHY types a snapshot lists for the BSSID.
        /// </summary>
        public List<PhyTypes> PhyTypes { get; } = new List<PhyTypes>();

        public override string ToString()
        {
            return ItsMacAddress == null ? string.Empty : ItsMacAddress.ToString();
        }
    }
}
