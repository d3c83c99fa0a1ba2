using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Core.Interfaces
{
    /// <summary>
    /// The collections of everything heard (BSSIDs, ESSIDs, clients, radios, channels) that the
    /// capture and pcap services fill and the views read.
    /// </summary>
    public interface IWiFiCollectionsService
    {
        ConcurrentDictionary<ulong, IClientDetails> ItsClientCollection { get; }
        ConcurrentDictionary<ulong, IBssidDetails> ItsBssidCollection { get; }
        ConcurrentDictionary<ulong, IBssidDetails> ItsRnrBssidCollection { get; }
        ConcurrentDictionary<string, IEssidDetails> ItsEssidCollection { get; }
        ConcurrentDictionary<Channel, ChannelDetails> ItsChannelDetailsCollection { get; }
        IMacAddress ItsConnectedMacAddress { get; }

        IBssidDetails GetBssid(IMacAddress macAddress);
        IBssidDetails GetRnrBssid(IMacAddress macAddress);
        IClientDetails GetClient(IMacAddress macAddress, bool addIfNotFound);
        ChannelDetails GetChannel(Channel channel);
        void AddRadio(IApRadioDetails radio);
        List<IApRadioDetails> GetRadios();
        List<IApRadioDetails> GetRadiosOnChannel(Channel channel);
        void AddBssid(IBssidDetails bssid);
        void AddRnrBssid(IBssidDetails bssid);
        void RemoveEssid(IEssidDetails essid);
        void AttachHiddenSsidsToKnownSsids();
        void AttachBssidToEssid(IBssidDetails bssid, bool okayToSwitchEssids = false, bool isHiddenEssid = false);
        void TrimOldData(DateTime trimDateTime);
        void TrimOldCollection(DateTime trimDateTime);
        void UpdateWiFiCollectionOnTimeRangeChanged(DateTime startTime, DateTime endTime);
    }
}
