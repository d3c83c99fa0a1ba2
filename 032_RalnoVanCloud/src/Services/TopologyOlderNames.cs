using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using RalnoVan.Inssider.Cloud.Models;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFiAnalytics.Interfaces;

namespace RalnoVan.Cloud.Services
{
    /// <summary>
    /// The authentication kinds the cloud's site topology names a BSSID's security by.
    /// </summary>
    public enum AuthenticationTypes
    {
        AuthenticationTypeIndeterminate,
        Open,
        OpenOwe,
        Wep,
        Wpa,
        Wpa2,
        Wpa3,
        Dot1X
    }

    /// <summary>
    /// The older names NetworkTopologyTranslationService uses to turn a cloud site topology into
    /// Wi-Fi access points and back. What the Wi-Fi model of this generation has no field for (an
    /// access point's MAC and model, a BSSID's security kind, discovery method, start-up times and
    /// base channel, the band a channel was given, the access point of a radio) is kept beside the
    /// object it belongs to.
    /// </summary>
    internal static class TopologyOlderNames
    {
        private sealed class Marks
        {
            public string MacAddress;
            public string Model;
            public SecurityInfo SecurityInfo;
            public AuthenticationTypes AuthenticationType;
            public List<double> LastStartupTime;
            public string MethodOfDiscovery;
            public uint BaseChannel;
            public ChannelBand? RadioBand;
            public int AccessPointHashCode;
        }

        private static readonly ConditionalWeakTable<object, Marks> _marks = new ConditionalWeakTable<object, Marks>();

        private static Marks MarksOf(object details) => _marks.GetOrCreateValue(details);

        extension(ISiteTopologyService siteTopology)
        {
            public ConcurrentDictionary<int, IAccessPointDetails> PrimaryAccessPoints => siteTopology.ItsAccessPointCollection;

            public void MaintainPresenceInSsids(List<string> ssidList) => siteTopology.InitializeWithSsidList(ssidList);

            public void ReplaceTopologyWithTheseAccessPoints(ConcurrentDictionary<int, IAccessPointDetails> accessPoints) => siteTopology.InitializeFromRampart(accessPoints);
        }

        extension(IWiFiCollections collections)
        {
            public ConcurrentDictionary<ulong, IBssidDetails> BssidDetails => collections.ItsBssidCollection;
        }

        extension(IAccessPointDetails accessPoint)
        {
            public string Name { get => accessPoint.ItsAlias; set => accessPoint.ItsAlias = value; }
            public string MacAddress { get => MarksOf(accessPoint).MacAddress; set => MarksOf(accessPoint).MacAddress = value; }
            public string Model { get => MarksOf(accessPoint).Model; set => MarksOf(accessPoint).Model = value; }
            public IApRadioDetails TwoDotFourGhzRadio { get => accessPoint.ItsTwoFourGhzRadio; set => accessPoint.ItsTwoFourGhzRadio = value; }
            public IApRadioDetails FiveGhzRadio { get => accessPoint.ItsFiveGhzRadio; set => accessPoint.ItsFiveGhzRadio = value; }
            public IApRadioDetails SixGhzRadio { get => accessPoint.ItsSixGhzRadio; set => accessPoint.ItsSixGhzRadio = value; }
        }

        extension(IApRadioDetails radio)
        {
            public ChannelInfo ChannelInfo => radio.ItsChannelInfo;
            public int AccessPointHashCode { get => MarksOf(radio).AccessPointHashCode; set => MarksOf(radio).AccessPointHashCode = value; }
        }

        extension(IBssidDetails bssid)
        {
            /// <summary>The SSID the BSSID is listed under in the topology.</summary>
            public string SanitizedString { get => bssid.ItsSsid; set => bssid.ItsSsid = value; }
        }

        extension(BssidDetails bssid)
        {
            public SecurityInfo SecurityInfo { get => MarksOf(bssid).SecurityInfo; set => MarksOf(bssid).SecurityInfo = value; }
            public List<double> LastStartupTime { get => MarksOf(bssid).LastStartupTime; set => MarksOf(bssid).LastStartupTime = value; }
            public string MethodOfDiscovery { get => MarksOf(bssid).MethodOfDiscovery; set => MarksOf(bssid).MethodOfDiscovery = value; }
            public uint BaseChannel { get => MarksOf(bssid).BaseChannel; set => MarksOf(bssid).BaseChannel = value; }

            /// <summary>The radio standards of the BSSID; setting adds those given.</summary>
            public PhyTypeInfo PhyTypeSupport { get => bssid.ItsPhyType; set => bssid.ItsPhyType.AddPhyType(value.ItsPhyTypes); }

            /// <summary>The BSSID's channel number: its channel, picked by number (2.4 GHz up to 14).</summary>
            public uint ChannelNumber { get => bssid.ItsChannelInfo?.ItsNumber ?? 0; set => bssid.ItsChannelInfo = new ChannelInfo { PrimaryChannel = value }; }
        }

        extension(SecurityInfo securityInfo)
        {
            public AuthenticationTypes AuthenticationType { get => MarksOf(securityInfo).AuthenticationType; set => MarksOf(securityInfo).AuthenticationType = value; }
        }

        extension(PhyTypeInfo phyTypeInfo)
        {
            public PhyTypes WiFiStandardActual => phyTypeInfo.ItsPhyTypes;

            public void SetWiFiStandardActual(PhyTypes phyType) => phyTypeInfo.AddPhyType(phyType);
        }

        extension(PhyTypes)
        {
            public static PhyTypes Dot11B => PhyTypes.B;
            public static PhyTypes Dot11G => PhyTypes.G;
            public static PhyTypes Dot11N => PhyTypes.N;
            public static PhyTypes Dot11AC => PhyTypes.Ac;
            public static PhyTypes Dot11AX => PhyTypes.Ax;
            public static PhyTypes Dot11Be => PhyTypes.Be;
        }

        extension(ChannelWidth)
        {
            public static ChannelWidth TwentyMhz => ChannelWidth.Twenty;
            public static ChannelWidth FortyMhz => ChannelWidth.Forty;
            public static ChannelWidth EightyMhz => ChannelWidth.Eighty;
            public static ChannelWidth OneSixtyMhz => ChannelWidth.OneSixty;
            public static ChannelWidth ThreeTwentyMhz => ChannelWidth.ThreeTwenty;
        }

        extension(ChannelInfo channelInfo)
        {
            /// <summary>The band the topology gave the channel, else the band of its channel.</summary>
            public ChannelBand RadioBand { get => MarksOf(channelInfo).RadioBand ?? channelInfo.ItsBand; set => MarksOf(channelInfo).RadioBand = value; }

            /// <summary>The primary channel of an 802.11g radio.</summary>
            public uint SideBandOneChannel { get => channelInfo.PrimaryChannel; set => channelInfo.PrimaryChannel = value; }
        }

        extension(IMacAddress macAddress)
        {
            /// <summary>
            /// An address of this generation carries no vendor (IVendorGenerator looks it up), so
            /// none is known from the address alone.
            /// </summary>
            public string Vendor => null;
        }

        extension(NetworkTopologyAccessPoint accessPoint)
        {
            public string Name { get => accessPoint.ItsAlias; set => accessPoint.ItsAlias = value; }
            public List<NetworkTopologyRadio> NetworkTopologyRadios { get => accessPoint.ItsRadios; set => accessPoint.ItsRadios = value; }
        }

        extension(NetworkTopologyRadio radio)
        {
            /// <summary>The band the radio was heard on, else that of its channel number (2.4 GHz up to 14).</summary>
            public ChannelBand Band => radio.ItsBand ?? (radio.ItsChannel <= 14 ? ChannelBand.TwoPointFourGHz : ChannelBand.FiveGHz);
        }

        extension(NetworkTopologyBssid bssid)
        {
            public IMacAddress MacAddress => new MacAddress(bssid.ItsMacAddressUlongValue);
            public string Security => bssid.ItsSecurity;
            public List<string> PhyTypeSupport => bssid.ItsPhyTypes;
            public string Sanitized => bssid.ItsSsid;
            public string ChannelWidth => bssid.ItsChannelWidth;
        }

        extension(NetworkChangesService networkChangesService)
        {
            /// <summary>
            /// The changes service of this generation follows the live status only; which site's
            /// topology is shown changes nothing in it.
            /// </summary>
            public void UpdateTopologyShown(long siteId)
            {
            }
        }
    }
}
