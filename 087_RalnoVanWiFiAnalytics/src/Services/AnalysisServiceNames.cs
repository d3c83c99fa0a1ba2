using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFiAnalytics.Enums;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.WiFiAnalytics.Services
{
    /// <summary>
    /// The names the site topology, network analysis and scanner controller services read the
    /// Wi-Fi model and the scanners by, over the members they hold. The model keeps airtime and
    /// channel utilization as a share from 0 to 1; the analysis and its thresholds count them in
    /// percent.
    /// </summary>
    internal static class AnalysisServiceNames
    {
        extension(IWiFiCollections collections)
        {
            public ConcurrentDictionary<Guid, NetworkGroup> NetworkGroups => collections.ItsNetworkGroupCollection;
            public IEnumerable<NetworkGroup> StarredNetworkGroups => collections.ItsStarredNetworkGroups;
            public ConcurrentDictionary<string, IEssidDetails> EssidCollection => collections.ItsEssidCollection;
            public ConcurrentDictionary<string, IEssidDetails> Essids => collections.ItsEssidCollection;
            public ConcurrentDictionary<ulong, IBssidDetails> Bssids => collections.ItsBssidCollection;
        }

        extension(ISiteTopologyService siteTopology)
        {
            /// <summary>The site's network groups: the starred ones.</summary>
            public IReadOnlyList<NetworkGroup> GetSiteTopology() => siteTopology.ItsStarredNetworkGroups;
        }

        extension(NetworkGroup group)
        {
            public IReadOnlyCollection<IEssidDetails> ChildNetworks => group.ItsEssids;
            public IReadOnlyCollection<IEssidDetails> ChildEssids => group.ItsEssids;
            public IEssidDetails PrimaryEssid => group.ItsPrimaryEssid;
            public IReadOnlyCollection<IApRadioDetails> ApRadios => group.ItsRadios;
            public IReadOnlyCollection<IBssidDetails> BssidDetails => group.ItsBssids;

            /// <summary>The BSSID is one of the group's.</summary>
            public bool TrySatisfiesFilter(IBssidDetails bssid) => group.ItsBssidDetails.Contains(bssid);
        }

        extension(IEssidDetails essid)
        {
            public ConcurrentDictionary<ulong, IBssidDetails> BssidDetails => essid.ItsBssidCollection;
            public ConcurrentDictionary<ulong, IBssidDetails> ChildBssids => essid.ItsBssidCollection;
            public ConcurrentDictionary<ulong, IClientDetails> ChildClients => essid.ItsClientCollection;
            public string Ssid => essid.ItsSsid;
            public int? Signal => essid.ItsMaxRssi;
            public int BssidCount => essid.ItsBssCount;
            public IEnumerable<PhyTypes> PhyTypes => essid.ItsBssidCollection.Values.Select(bssid => bssid.ItsPhyType.ItsPhyTypes).Distinct();
            public IEnumerable<WlanEncryptionTypes> SecurityTypes => essid.ItsBssidCollection.Values.Select(bssid => bssid.ItsSecurityType).Distinct();

            /// <summary>Each vendor of its BSSIDs once, comma separated (as EssidDetails.ItsVendorsString).</summary>
            public string VendorNames => string.Join(",", essid.ItsBssidCollection.Values.Select(bssid => bssid.ItsVendor).Distinct());
        }

        extension(IBssidDetails bssid)
        {
            public IMacAddress Bssid => bssid.ItsBssid;
            public string SSID => bssid.ItsSsid;
            public string Ssid => bssid.ItsSsid;

            /// <summary>The alias when one is given, else the SSID (as BssidDetails.AliasOrSsid).</summary>
            public string Name => string.IsNullOrEmpty(bssid.ItsAlias) ? bssid.ItsSsid : bssid.ItsAlias;
            public IApRadioDetails ApRadioDetails => bssid.ParentRadio;
            public int ClientCount => bssid.ItsClientCount;
            public PhyTypeInfo Phy => bssid.ItsPhyType;
            public ChannelInfo ChannelInfo => bssid.ItsChannelInfo;

            /// <summary>The BSSID's share of airtime, which its radio sums into the radio's.</summary>
            public double AirtimeUtilization => bssid.ItsNetStumblerChannelUtilization * 100;
            public double ChannelUtilization => (bssid.ItsChannelUtilization ?? 0) * 100;

            /// <summary>The model keeps no QBSS load element: no stations counted.</summary>
            public int QbssStationCount => 0;

            public SecurityInfo SecurityInfo
            {
                get
                {
                    var securityInfo = new SecurityInfo();
                    securityInfo.AddSecurityMethod(bssid.ItsSecurityType);
                    return securityInfo;
                }
            }
        }

        extension(IApRadioDetails radio)
        {
            public ConcurrentDictionary<ulong, IBssidDetails> ItsBssidDetails => radio.ItsBssidCollection;
            public double AirtimeUtilization => radio.ItsAirTimePercentage * 100;
        }

        extension(IAccessPointDetails accessPoint)
        {
            public IApRadioDetails Radio24GHz => accessPoint.ItsTwoFourGhzRadio;
            public IApRadioDetails Radio5GHz => accessPoint.ItsFiveGhzRadio;
            public IApRadioDetails Radio6GHz => accessPoint.ItsSixGhzRadio;
        }

        extension(IClientDetails client)
        {
            public string Name => client.ItsName;
            public Channel Channel => client.ItsConnectedChannel;

            /// <summary>The model counts no airtime or retries per client.</summary>
            public double AirtimeUtilization => 0d;
            public double? RetryRate => null;
        }

        extension(IChannelDetails channel)
        {
            public uint Number => channel.ItsChannelNumber;
            public double Utilization => channel.ItsAirTimePercentage * 100;
        }

        /// <summary>
        /// The encryption seen read as the way stations are admitted: nothing but open access is
        /// Open, WEP is Wep, TKIP is WPA and CCMP WPA2 (personal: the model does not tell 802.1X).
        /// </summary>
        extension(SecurityInfo securityInfo)
        {
            public WlanEncryptionTypes EncryptionTypes => securityInfo.ItsEncryptionTypes;

            public AuthenticationTypes AuthenticationTypes
            {
                get
                {
                    if (securityInfo.IsOpen)
                    {
                        return WiFi.Core.Enums.AuthenticationTypes.Open;
                    }

                    var authenticationTypes = WiFi.Core.Enums.AuthenticationTypes.None;
                    if ((securityInfo.ItsEncryptionTypes & WlanEncryptionTypes.WEP) > 0)
                    {
                        authenticationTypes |= WiFi.Core.Enums.AuthenticationTypes.Wep;
                    }
                    if ((securityInfo.ItsEncryptionTypes & WlanEncryptionTypes.TKIP) > 0)
                    {
                        authenticationTypes |= WiFi.Core.Enums.AuthenticationTypes.WpaPersonal;
                    }
                    if ((securityInfo.ItsEncryptionTypes & WlanEncryptionTypes.CCMP) > 0)
                    {
                        authenticationTypes |= WiFi.Core.Enums.AuthenticationTypes.Wpa2Personal;
                    }
                    return authenticationTypes;
                }
            }
        }

        extension(PhyTypeInfo phyTypeInfo)
        {
            public string Name => phyTypeInfo.ToString();
        }

        extension(Observation observation)
        {
            public ObservationType ObservationType => observation.ItsType;
            public string TypeName => observation.ItsType.ToString();
        }

        extension(ObservationOperationService observationOperationService)
        {
            public bool IsObservationAllowed(ObservationType type, ChannelBand band, string contextId) => observationOperationService.IsValid(type, band, contextId);
        }

        extension(IPacketScannerService packetScanner)
        {
            public bool Initialized => packetScanner.ItsInitializedFlag;
            public bool HasCaptureDevices => packetScanner.ItsHasCaptureDevicesFlag;
            public void Initialize() => packetScanner.InitializePacketScanner();
            public void StartScanningEssid(IEssidDetails essid) => packetScanner.ScanEssid(essid);
            public void StartScanningBssids(IBssidDetails bssid) => packetScanner.MonitorBssid(bssid);
            public void StartScanningClients(IClientDetails client) => packetScanner.MonitorClient(client);

            /// <summary>Scans the given channels: they become the channels a scan of all channels covers.</summary>
            public void ScanChannels(List<Channel> channels)
            {
                packetScanner.UpdateCurrentScanningChannelsList(channels);
                packetScanner.ScanAllChannels();
            }
        }

        extension(IPcapReaderService pcapReader)
        {
            public void LoadFile(string path) => pcapReader.ReadFile(path);
            public void Stop() => pcapReader.StopParsingFile();
        }

        extension(IWsxDataModel wsxDataModel)
        {
            public void LoadFile(string path) => wsxDataModel.UpdateDatabaseWithLoadedFilePath(path);
            public ChannelBand ChannelBand => wsxDataModel.GetSweepDataChannelBand();
        }

        extension(AdapterInfoList adapterInfoList)
        {
            public ScannerTypes Type => adapterInfoList.ItsAdapterType;
            public List<AdapterInfo> Adapters => adapterInfoList.ItsAdapters;
        }

        extension(Channel)
        {
            public static Channel GetChannel(ChannelInfo channelInfo) => channelInfo.ItsChannel;
        }

        extension(IUnilyticsLogger unilyticsLogger)
        {
            public void RecordStateEvent(string eventType, Dictionary<string, string> eventProperties, Dictionary<string, string> userProperties) =>
                unilyticsLogger.LogAsync(eventType, eventProperties, userProperties);
        }
    }
}
