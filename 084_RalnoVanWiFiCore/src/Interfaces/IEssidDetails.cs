using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Core.Interfaces
{
    /// <summary>
    /// One network name (ESSID) and the BSSIDs and clients heard under it. ItsBssidCollection,
    /// ItsBssidDictionary and Bssids are one collection; ItsSsid, ItsName and ItsSsidString one
    /// name; IsHidden and IsHiddenEssid one flag.
    /// </summary>
    public interface IEssidDetails
    {
        string ItsSsid { get; }
        string ItsName { get; }
        string ItsSsidString { get; }

        ConcurrentDictionary<ulong, IBssidDetails> ItsBssidCollection { get; }
        ConcurrentDictionary<ulong, IBssidDetails> ItsBssidDictionary { get; }
        ConcurrentDictionary<ulong, IBssidDetails> Bssids { get; }
        ConcurrentDictionary<ulong, IClientDetails> ItsClientCollection { get; }

        int ItsBssCount { get; }
        int ItsTotalClientCount { get; }
        int? ItsMaxRssi { get; }
        bool ItsConnectedFlag { get; }
        DateTime ItsFirstSeenDateTime { get; }
        DateTime ItsLastSeenDateTime { get; }
        DateTime ItsLastSeenTime { get; }
        TimeSpan ItsLastSeenTimeSpan { get; }

        bool IsHidden { get; set; }
        bool IsHiddenEssid { get; }
        void SetIsHiddenEssid(bool isHidden);

        bool ItsStarredFlag { get; }
        bool IsStarred();
        void SetStarred(bool starred);

        void AddBssid(IBssidDetails bssidDetails);
        void AttachBssid(IBssidDetails bssidDetails);
        void Update(DateTime scanDateTime);
        void TrimOldData(DateTime trimDateTime);

        /// <summary>
        /// Sets ItsLastSeenTimeSpan from the given reference time.
        /// </summary>
        void UpdateLastSignalSince(DateTime referenceTime);

        /// <summary>
        /// The network group the ESSID was last added to; null before that.
        /// </summary>
        NetworkGroup ParentGroup { get; }
        void AddToNetworkGroup(NetworkGroup group);

        /// <summary>
        /// The ESSID's name as heard; null for a hidden network.
        /// </summary>
        string ItsBackingValue { get; }

        /// <summary>
        /// Set when its network group has chosen its primary ESSID.
        /// </summary>
        bool ItsHasBeenPlaced { get; set; }
    }
}
