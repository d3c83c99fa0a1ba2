using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFiAnalytics.Interfaces;

namespace RalnoVan.Cloud.Services
{
    /// <summary>
    /// The older names the cloud services (NetworkChangesService, ClientMetaDataCloudService,
    /// AccessPointMetaDataCloudService, RoomSnapshotService) use for the Wi-Fi collections and details. What the Wi-Fi
    /// model has no field for (a BSSID or network marked new since going live, the SSID and site
    /// aliases of an access point, the device kind the cloud gave a client) is kept beside the
    /// object it marks.
    /// </summary>
    internal static class WiFiOlderNames
    {
        private sealed class Marks
        {
            public bool IsNew;
            public string SsidAlias;
            public string Site;
            public DeviceCategories DeviceCategory;
        }

        private static readonly ConditionalWeakTable<object, Marks> _marks = new ConditionalWeakTable<object, Marks>();

        private static Marks MarksOf(object details) => _marks.GetOrCreateValue(details);

        extension(IWiFiCollections collections)
        {
            /// <summary>Every BSSID heard.</summary>
            public ConcurrentDictionary<ulong, IBssidDetails> RawSignals => collections.ItsBssidCollection;
            public ConcurrentDictionary<ulong, IBssidDetails> WiFiBssidCollection => collections.ItsBssidCollection;
            public ConcurrentDictionary<string, IEssidDetails> WiFiEssidCollection => collections.ItsEssidCollection;
        }

        extension(IWiFiCollectionsService collections)
        {
            public ConcurrentDictionary<ulong, IClientDetails> ClientsDict => collections.ItsClientCollection;
            public ConcurrentDictionary<ulong, IBssidDetails> BssidHashtable => collections.ItsBssidCollection;
        }

        extension(IEssidDetails essid)
        {
            public string Ssid => essid.ItsSsid;

            /// <summary>The radios the network's BSSIDs are on.</summary>
            public int NumberOfRadios => essid.ItsBssidCollection.Values.Select(bssid => bssid.ItsRadio).Where(radio => radio != null).Distinct().Count();

            public bool IsNew { get => MarksOf(essid).IsNew; set => MarksOf(essid).IsNew = value; }

            /// <summary>The network's own "has a new BSSID" flag.</summary>
            public bool HasNewBssid
            {
                get => essid is EssidDetails details && details.ItsHasNewBssidFlag;
                set { if (essid is EssidDetails details) details.ItsHasNewBssidFlag = value; }
            }
        }

        extension(IBssidDetails bssid)
        {
            public bool IsNew { get => MarksOf(bssid).IsNew; set => MarksOf(bssid).IsNew = value; }
            public IEssidDetails Essid => bssid.ItsEssid;
            public IMacAddress Bssid => bssid.ItsBssid;
            public string Ssid { get => bssid.ItsSsid; set => bssid.ItsSsid = value; }
            public string ApAlias { get => bssid.ItsAlias; set => bssid.ItsAlias = value; }
            public string Vendor { get => bssid.ItsVendor; set => bssid.ItsVendor = value; }
            public string SsidAlias { get => MarksOf(bssid).SsidAlias; set => MarksOf(bssid).SsidAlias = value; }
            public string Site { get => MarksOf(bssid).Site; set => MarksOf(bssid).Site = value; }
            public int? Rssi => bssid.ItsRssi;
            public ChannelInfo ChannelInfo => bssid.ItsChannelInfo;
            public ChannelInfo PrimaryChannel => bssid.ItsChannelInfo;
            public IApRadioDetails ApRadio => bssid.ItsRadio;
        }

        extension(IApRadioDetails radio)
        {
            public ConcurrentDictionary<ulong, IBssidDetails> Bssids => radio.ItsBssidCollection;
        }

        extension(ChannelInfo channelInfo)
        {
            public uint Number => channelInfo.ItsNumber;
            public ChannelBand Band => channelInfo.ItsBand;
            public ChannelBand FrequencyBand => channelInfo.ItsBand;
            public ChannelWidth Width => channelInfo.ItsChannelWidth;

            /// <summary>
            /// The other 20 MHz half of a 40 MHz channel: the primary channel mirrored about the
            /// centre (primary 36, centre 38: 40); 0 for other widths or while no centre is known.
            /// </summary>
            public uint SecondaryChannel => channelInfo.ItsChannelWidth == ChannelWidth.Forty && channelInfo.CenterChannel > 0
                ? 2 * channelInfo.CenterChannel - channelInfo.ItsNumber
                : 0;

            /// <summary>The same channel under its 802.11n name.</summary>
            public uint ExtensionChannel => channelInfo.SecondaryChannel;
        }

        extension(IChannelDetails channel)
        {
            /// <summary>The busy share of the channel as measured (clear channel assessment).</summary>
            public double CCATotal => channel.ItsObservedUtilization;
            public uint ParentKey => channel.ItsChannelNumber;
        }

        /// <summary>
        /// The topology of this generation is the starred networks, read afresh on each call: there
        /// is nothing to load before a snapshot or to release after it.
        /// </summary>
        extension(ISiteTopologyService siteTopology)
        {
            public void RefreshSiteTopology()
            {
            }

            public void UnCacheMemoryDevicefiles()
            {
            }

            /// <summary>The BSSIDs of the starred networks, by MAC; a BSSID is kept once.</summary>
            public ConcurrentDictionary<ulong, IBssidDetails> GetAccessPointsFromSiteTopology()
            {
                var bssids = new ConcurrentDictionary<ulong, IBssidDetails>();
                foreach (var bssid in siteTopology.ItsStarredNetworks.SelectMany(essid => essid.ItsBssidCollection.Values))
                    bssids[bssid.ItsBssid.ItsUlongValue] = bssid;
                return bssids;
            }

            public List<IEssidDetails> GetSiteTopologyEssids() => siteTopology.ItsStarredNetworks;
        }

        extension(IClientDetails client)
        {
            public DeviceCategories DeviceCategory { get => MarksOf(client).DeviceCategory; set => MarksOf(client).DeviceCategory = value; }

            /// <summary>The client's make and model text.</summary>
            public string ClientString => client.DeviceMakeModel;

            /// <summary>The radio standards of the BSSID the client is associated with.</summary>
            public string WirelessType => client.AssociatedBssid?.ItsPhyType?.ToString();

            public DateTime FirstSeen => client.FirstSeenDateTime;
            public DateTime LastSeen => client.LastSeenDateTime;
        }

        extension(IMacAddress macAddress)
        {
            public ulong ToUInt64() => macAddress.ItsUlongValue;
        }

        extension(IUnilyticsLogger logger)
        {
            public Task TrackAppEvent(string eventType, Dictionary<string, string> eventProperties, Dictionary<string, string> userProperties)
                => logger.LogAsync(eventType, eventProperties, userProperties);
        }
    }
}
