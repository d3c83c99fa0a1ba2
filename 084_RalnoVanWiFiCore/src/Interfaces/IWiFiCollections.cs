using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Core.Interfaces
{
    /// <summary>
    /// The collections of everything heard, as WiFiCollections keeps them. Channels is the name
    /// some callers use for ItsChannelCollection.
    /// </summary>
    public interface IWiFiCollections
    {
        ConcurrentDictionary<ulong, IClientDetails> ItsClientCollection { get; }
        ConcurrentDictionary<ulong, IBssidDetails> ItsBssidCollection { get; }
        ConcurrentDictionary<string, IEssidDetails> ItsEssidCollection { get; }
        ConcurrentDictionary<Channel, IChannelDetails> ItsChannelCollection { get; }
        ConcurrentDictionary<Channel, IChannelDetails> Channels { get; }

        /// <summary>
        /// ItsBssidCollection and ItsClientCollection under the pcap summary writer's names.
        /// </summary>
        ConcurrentDictionary<ulong, IBssidDetails> AllBssids { get; }
        ConcurrentDictionary<ulong, IClientDetails> AllClients { get; }
        List<IApRadioDetails> ItsRadioCollection { get; }
        IMacAddress ItsConnectedMacAddress { get; }

        /// <summary>
        /// The network groups by id, and those of them that are starred.
        /// </summary>
        ConcurrentDictionary<Guid, NetworkGroup> ItsNetworkGroupCollection { get; }
        IEnumerable<NetworkGroup> ItsStarredNetworkGroups { get; }
        void SetNetworkGroupStarred(NetworkGroup group, bool starred);

        IBssidDetails GetBssid(IMacAddress macAddress);
        IClientDetails GetClient(IMacAddress macAddress, bool addIfNotFound);
        IChannelDetails GetChannel(Channel channel);
        void AddRadio(IApRadioDetails radio);
        List<IApRadioDetails> GetRadiosOnChannel(Channel channel);
        void AddBssid(IBssidDetails bssid);
        void AttachHiddenSsidsToKnownSsids();
        void AttachBssidToEssid(IBssidDetails bssid, bool okayToSwitchEssids = false, bool isHiddenEssid = false);
        void TrimTimeSegmentCollections(DateTime trimDateTime);
    }
}
