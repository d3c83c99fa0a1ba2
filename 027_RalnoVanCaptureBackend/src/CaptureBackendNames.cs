using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using RalnoVan.Capture.Backend.Helpers;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Capture.Backend
{
    /// <summary>
    /// The names the packet scanner, its channel schedulers and the network channel discovery read the capture
    /// handler, the capture devices and the Wi-Fi model by, over the members they hold. What the Wi-Fi model keeps
    /// nothing for (a radio's neighbour report, a BSSID's neighbour entries and its ESS MAC) reads as none.
    /// </summary>
    internal static class CaptureBackendNames
    {
        private static readonly ConditionalWeakTable<AdapterInfo, StrongBox<int>> _adapterNumbers = new ConditionalWeakTable<AdapterInfo, StrongBox<int>>();

        extension(ICaptureHandler handler)
        {
            public bool HasCaptureDevices() => handler.ItsAdapterCount > 0;
            public void InitCaptureHandler(ProcessPacket packetProcessor) => handler.SetPacketProcessor(packetProcessor);
            public HashSet<Channel> CaptureChannels => handler.ItsSupportedChannels;
            public IReadOnlyDictionary<int, ICaptureDevice> CaptureDevices => handler.ItsCaptureDevices;
        }

        extension(ICaptureDevice device)
        {
            public AdapterInfo Adapter => device.ItsAdapterInfo;
            public AdapterInfo ItsSupportedInterface => device.ItsAdapterInfo;
            public HashSet<Channel> SupportedChannels => device.ItsSupportedChannels;
        }

        extension(AdapterInfo adapter)
        {
            /// <summary>
            /// The number the capture handler gave the adapter: its key in the handler's and the schedulers' device
            /// maps.
            /// </summary>
            public int Id
            {
                get => _adapterNumbers.GetOrCreateValue(adapter).Value;
                set => _adapterNumbers.GetOrCreateValue(adapter).Value = value;
            }

            public int ToIfIndex() => adapter.Id;
            public string Name => adapter.ItsName;
        }

        extension(Channel channel)
        {
            public float Frequency => channel.ChannelFreqMhz;
            public float MHz => channel.ChannelFreqMhz;
            public float ToFrequency() => channel.ChannelFreqMhz;
            public Channel ToChannel() => channel;
        }

        extension(Channel)
        {
            /// <summary>
            /// A channel number as the selected channels setting keeps it: up to 14 in 2.4 GHz, above in 5 GHz (as
            /// ChannelInfo.PrimaryChannel reads one).
            /// </summary>
            public static Channel GetChannel(string channelNumber)
            {
                uint number = uint.Parse(channelNumber);
                return Channel.GetChannel(number, number <= 14 ? ChannelBand.TwoPointFourGHz : ChannelBand.FiveGHz);
            }
        }

        extension(ChannelInfo channelInfo)
        {
            public Channel ToChannel() => channelInfo.ItsChannel;
        }

        extension(ChannelScanInfo channelScanInfo)
        {
            /// <summary>
            /// The channel of the pass: the capture handler tags each adapter's packets with a pass over the one
            /// channel it is tuned to.
            /// </summary>
            public uint GetChannel() => channelScanInfo.Channels.FirstOrDefault();
        }

        extension(IWiFiCollectionsService collections)
        {
            public ConcurrentDictionary<Channel, ChannelDetails> ChannelDetailsDict => collections.ItsChannelDetailsCollection;
            public ConcurrentDictionary<ulong, IBssidDetails> Bssids => collections.ItsBssidCollection;
        }

        extension(IEssidDetails essid)
        {
            public ConcurrentDictionary<ulong, IBssidDetails> BSSIDList => essid.ItsBssidCollection;
            public ConcurrentDictionary<ulong, IBssidDetails> BSSIDCollection => essid.ItsBssidCollection;

            /// <summary>The channels its BSSIDs are on.</summary>
            public HashSet<Channel> ItsChannels => new HashSet<Channel>(essid.ItsBssidCollection.Values.Select(bssid => bssid.Channel).Where(channel => channel != null));
        }

        extension(IBssidDetails bssid)
        {
            public ChannelInfo ChannelInfo => bssid.ItsChannelInfo;

            /// <summary>Where the BSSID was heard: its channel info, none while its channel is unknown.</summary>
            public ChannelInfo MySighting => bssid.ItsChannelInfo?.ItsChannel == null ? null : bssid.ItsChannelInfo;
            public int? RSSI => bssid.ItsRssi;
            public IMacAddress ItsBSSID => bssid.ItsBssid;
            public IEssidDetails EssidDetails => bssid.ItsEssidDetails;
            public IEssidDetails ItsParentEssidDetails => bssid.ItsEssidDetails;
            public IApRadioDetails ApRadio => bssid.ItsRadio;
            public IApRadioDetails ItsParentApRadioDetails => bssid.ItsRadio;

            /// <summary>The addresses of the BSSIDs on its radio.</summary>
            public List<IMacAddress> RadioMacAddresses => bssid.ItsRadio?.ItsBssidCollection.Values.Select(radioBssid => radioBssid.ItsBssid).ToList();

            /// <summary>The channels of its network (NetworkChannelDiscovery.GetBssidNetworkChannels).</summary>
            public HashSet<Channel> GetNetworkChannels(IWiFiCollectionsService wifiCollections, bool includeRelatedEssids) =>
                NetworkChannelDiscovery.GetBssidNetworkChannels(bssid, wifiCollections, includeRelatedEssids);
            public HashSet<Channel> GetApChannels(IWiFiCollectionsService wifiCollections, bool includeRelatedEssids) =>
                NetworkChannelDiscovery.GetBssidNetworkChannels(bssid, wifiCollections, includeRelatedEssids);

            /// <summary>Its reduced neighbour report's entries: the model keeps none (its parser, 084 IEParser, is not built).</summary>
            public List<ReducedNeighborInfo> ItsNeighborBssItem => null;

            /// <summary>The model keeps no ESS MAC address.</summary>
            public string ItsEssMacAddress => null;
        }

        extension(IApRadioDetails radio)
        {
            /// <summary>The radio's neighbour report: the model keeps none.</summary>
            public IApRadioDetails ItsApRadioReportData => null;
            public ConcurrentDictionary<ulong, IBssidDetails> BSSIDCollection => radio.ItsBssidCollection;
        }

        extension(IClientDetails client)
        {
            public Channel GetChannel() => client.ItsConnectedChannel;
            public Channel Channel => client.ItsConnectedChannel;
            public IBssidDetails BSSIDDetails => client.ItsBssidDetails;
            public IBssidDetails ItsParentBssidDetails => client.ItsBssidDetails;
        }

        extension(IMacAddress macAddress)
        {
            /// <summary>The key of the Wi-Fi collections.</summary>
            public ulong Key => macAddress.AsUint64;
            public ulong Address2 => macAddress.ItsUlongValue;
        }

        extension(IUnilyticsLogger unilyticsLogger)
        {
            public Task TrackGAEvent(string eventName, Dictionary<string, string> eventProperties, Dictionary<string, string> userProperties) =>
                unilyticsLogger.LogAsync(eventName, eventProperties, userProperties);
        }
    }
}
