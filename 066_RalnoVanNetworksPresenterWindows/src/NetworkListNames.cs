using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Inssider.Events;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// The names the network lists (all networks, all clients, search, the details views) read
    /// the Wi-Fi model by, over what it holds. The model counts packets and signal, not airtime,
    /// data rates or retries per client, so those read as none.
    /// </summary>
    internal static class NetworkListNames
    {
        extension(ViewTypeSelectedEventArgs args)
        {
            public Inssider.Enums.ViewType Type => args.ItsViewType;
            public Inssider.Enums.ViewType SelectedViewType => args.ItsViewType;

            // The drill-downs into a details view publish the skipped flag: the list behind them
            // stays as it was.
            public bool IsSubView => args.ItsViewChangeSkippedFlag;
            public bool IsLinked => args.ItsViewChangeSkippedFlag;
            public bool IsAlreadySelected => args.ItsViewChangeSkippedFlag;
            public bool IsReselected => args.ItsViewChangeSkippedFlag;
        }

        extension(IMacAddress address)
        {
            public ulong Bssid => address.ItsUlongValue;
        }

        extension(IClientDetails client)
        {
            public string ItsSsid { get => client.Ssid; set => client.Ssid = value; }
            public int ItsPackets => client.ItsPacketCount;
            public int? ItsSignal => client.ItsRssi;
            public int? RSSI => client.ItsRssi;
            public uint ItsPrimaryChannel => client.ItsConnectedChannelNumber;
            public Channel Channel => client.ItsConnectedChannel;
            public double ItsUtilization => 0d;
            public double ItsCurrentDataRate => 0d;
            public double ItsRetryRate => 0d;
            public DeviceCategories ItsDescription => client.ItsDeviceCategory;
            public string ItsModel => client.DeviceMakeModel;
            public string ItsIpAddress => client.DeviceIpAddress;
            public string Vendor => client.ItsVendor;
            public IBssidDetails ItsConnectedBssid => client.ItsBssidDetails;
            public IBssidDetails ApDetails => client.ItsBssidDetails;
            public IMacAddress ItsBssidKey => client.ItsMacAddress;
            public DateTime ItsFirstHeard => client.ItsFirstSeenDateTime;
            public DateTime ItsLastHeard => client.ItsLastSeenDateTime;
            public ClientAssociationState AssociationState =>
                client.ItsBssidDetails == null ? ClientAssociationState.Unassociated : ClientAssociationState.Associated;
            public string BssidAssociated => client.ItsBssidDetails?.ItsMacAddress?.ToString();
            public string SsidAssociated => client.ItsBssidDetails?.ItsSsid;

            /// <summary>The model keeps no probe times: MinValue, "no probe seen".</summary>
            public DateTime LastProbeRequest => DateTime.MinValue;
        }

        extension(IBssidDetails bssid)
        {
            /// <summary>The user's alias, else the SSID it broadcasts, else the address.</summary>
            public string ItsName => !string.IsNullOrEmpty(bssid.ItsAlias) ? bssid.ItsAlias
                : !string.IsNullOrEmpty(bssid.ItsSsid) ? bssid.ItsSsid : bssid.ItsMacAddress?.ToString();
            public IMacAddress ItsBssidKey => bssid.ItsMacAddress;
            public string ItsManufacturer => bssid.ItsVendor;
        }

        extension(IEssidDetails essid)
        {
            public IEnumerable<IBssidDetails> ItsBssidsList => essid.ItsBssidCollection.Values;

            /// <summary>
            /// A starred network's address (its first BSSID's); null once it is unstarred, which
            /// the starred network selector takes as the removal notice.
            /// </summary>
            public IMacAddress ItsMacAddress => essid.ItsStarredFlag ? essid.ItsBssidCollection.Values.FirstOrDefault()?.ItsMacAddress : null;
            public int ItsNumberOfBssids => essid.ItsBssCount;
            public DateTime ItsFirstSeen => essid.ItsFirstSeenDateTime;
            public DateTime ItsLastSeen => essid.ItsLastSeenDateTime;
            public SecurityInfo ItsSecurity => (essid as EssidDetails)?.ItsAggregateSecurityInfo ?? new SecurityInfo();
            public bool ItsIsOpen => essid.ItsSecurity.IsOpen;
            public IEnumerable<PhyTypeInfo> ItsWlanPhyTypes => new[] { (essid as EssidDetails)?.ItsAggregatePhyTypeInfo ?? new PhyTypeInfo() };
            public double ItsPluralityMaxRate => (essid as EssidDetails)?.ItsMaxDataRate ?? 0d;
            public double ItsTotalUtilization => ((essid as EssidDetails)?.ItsMaxAirTimePercentage ?? 0d) / 100d;
            public string ItsAverageSignalString => essid.ItsMaxRssi?.ToString() ?? string.Empty;

            /// <summary>The lowest channel the network's BSSIDs are on, 0 while none is known.</summary>
            public uint ItsPrimaryChannel => essid.ItsBssidCollection.Values.Select(b => b.Channel?.ChannelNumber ?? 0).Where(n => n != 0).DefaultIfEmpty(0u).Min();
        }

        extension(SecurityInfo security)
        {
            public string ItsTextForDisplay => security.ItsEncryptionTypes.ToString();
        }

        extension(PhyTypeInfo phyTypes)
        {
            public string ItsTextForDisplay => phyTypes.ToString();
        }

        extension(IWiFiCollectionsService collections)
        {
            public IDictionary<ulong, IClientDetails> ItsClients => collections.ItsClientCollection;
            public IDictionary<ulong, IBssidDetails> ItsBssids => collections.ItsBssidCollection;
            public IDictionary<string, IEssidDetails> ItsNetworks => collections.ItsEssidCollection;
            public IDictionary<string, IEssidDetails> ItsEssids => collections.ItsEssidCollection;
        }

        extension(ScanningStateModel model)
        {
            public bool ItsHasAirTime => model.ItsHasAirtimeFlag;
        }
    }
}
