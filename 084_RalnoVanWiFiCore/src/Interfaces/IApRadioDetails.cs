using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Core.Interfaces
{
    /// <summary>
    /// One access point radio and the BSSIDs it serves (keyed by their numeric address).
    /// </summary>
    public interface IApRadioDetails
    {
        string ItsName { get; }
        string ItsAlias { get; }
        string ItsBroadcastName { get; }
        string ItsTaxonomySignature { get; set; }
        DateTime ItsFirstSeenDateTime { get; }
        ConcurrentDictionary<ulong, IBssidDetails> ItsBssidCollection { get; }
        PhyTypeInfo ItsPhyTypeInfo { get; }
        ChannelInfo ItsChannelInfo { get; }
        uint? ItsMaxMcsIndex { get; }
        uint? ItsSpacialStreamCount { get; }
        int? ItsMaxRssi { get; }
        double ItsAirTimePercentage { get; }
        ulong ItsAdvertisingBssid { get; }
        Channel Channel { get; }

        /// <summary>
        /// The health of the radio's access point (from the site topology); 0 while none is known.
        /// </summary>
        int Health { get; set; }

        bool IsSameRadio(IBssidDetails bssid);
        bool TryAddBssid(IBssidDetails bssid);
        bool TryRemoveBssid(IBssidDetails bssid);
        void UpdateAlias(string bssidAlias);
        void UpdateRadio();
    }
}
