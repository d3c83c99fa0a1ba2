using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.Tests.Capture
{
    /// <summary>
    /// Test double of the Wi-Fi collections (084 WiFiCollectionsService): keeps
    /// BSSIDs by address, which is all the capture readers touch.
    /// </summary>
    internal class BssidOnlyCollections : IWiFiCollections
    {
        public ConcurrentDictionary<ulong, IBssidDetails> ItsBssidCollection { get; } = new ConcurrentDictionary<ulong, IBssidDetails>();

        public IBssidDetails GetBssid(IMacAddress macAddress)
        {
            IBssidDetails bssid;
            ItsBssidCollection.TryGetValue(macAddress.Value, out bssid);
            return bssid;
        }

        public void AddBssid(IBssidDetails bssid)
        {
            ItsBssidCollection.TryAdd(bssid.ItsMacAddress.Value, bssid);
        }

        public ConcurrentDictionary<ulong, IBssidDetails> AllBssids => ItsBssidCollection;
        public ConcurrentDictionary<ulong, IClientDetails> AllClients { get; } = new ConcurrentDictionary<ulong, IClientDetails>();
        public ConcurrentDictionary<ulong, IClientDetails> ItsClientCollection => AllClients;
        public ConcurrentDictionary<string, IEssidDetails> ItsEssidCollection => throw new NotSupportedException();
        public ConcurrentDictionary<Channel, IChannelDetails> ItsChannelCollection { get; } = new ConcurrentDictionary<Channel, IChannelDetails>();
        public ConcurrentDictionary<Channel, IChannelDetails> Channels => ItsChannelCollection;
        public List<IApRadioDetails> ItsRadioCollection => throw new NotSupportedException();
        public IMacAddress ItsConnectedMacAddress => null;
        public ConcurrentDictionary<Guid, NetworkGroup> ItsNetworkGroupCollection => throw new NotSupportedException();
        public IEnumerable<NetworkGroup> ItsStarredNetworkGroups => throw new NotSupportedException();
        public void SetNetworkGroupStarred(NetworkGroup group, bool starred) { throw new NotSupportedException(); }
        public IClientDetails GetClient(IMacAddress macAddress, bool addIfNotFound) { throw new NotSupportedException(); }
        public IChannelDetails GetChannel(Channel channel) { throw new NotSupportedException(); }
        public void AddRadio(IApRadioDetails radio) { throw new NotSupportedException(); }
        public List<IApRadioDetails> GetRadiosOnChannel(Channel channel) { throw new NotSupportedException(); }
        public void AttachHiddenSsidsToKnownSsids() { throw new NotSupportedException(); }
        public void AttachBssidToEssid(IBssidDetails bssid, bool okayToSwitchEssids = false, bool isHiddenEssid = false) { throw new NotSupportedException(); }
        public void TrimTimeSegmentCollections(DateTime trimDateTime) { throw new NotSupportedException(); }
    }
}
