using System;
using System.Collections.Concurrent;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// The IEssidDetails members the ESSID's callers use beside those of EssidDetails.cs: other
    /// names for its SSID, BSSID collection and hidden flag, the starred flag, and trimming.
    /// </summary>
    public partial class EssidDetails
    {
        public NetworkGroup ParentGroup { get; private set; }

        public void AddToNetworkGroup(NetworkGroup group)
        {
            ParentGroup = group;
        }

        public string ItsBackingValue => IsHiddenEssid ? null : ItsSsid;

        public bool ItsHasBeenPlaced { get; set; }

        private bool _itsStarredFlag;

        public string ItsName => ItsSsid;
        public string ItsSsidString => ItsSsid;

        public ConcurrentDictionary<ulong, IBssidDetails> ItsBssidDictionary => ItsBssidCollection;
        public ConcurrentDictionary<ulong, IBssidDetails> Bssids => ItsBssidCollection;

        public DateTime ItsLastSeenTime => ItsLastSeenDateTime;

        public bool IsHidden { get => ItsHiddenFlag; set => ItsHiddenFlag = value; }
        public bool IsHiddenEssid => ItsHiddenFlag;

        public void SetIsHiddenEssid(bool isHidden)
        {
            ItsHiddenFlag = isHidden;
        }

        public bool ItsStarredFlag => _itsStarredFlag;

        public bool IsStarred()
        {
            return _itsStarredFlag;
        }

        public void SetStarred(bool starred)
        {
            if (_itsStarredFlag == starred) return;
            _itsStarredFlag = starred;
            RaisePropertyChanged(() => ItsStarredFlag);
        }

        public void AttachBssid(IBssidDetails bssidDetails)
        {
            AddBssid(bssidDetails);
        }

        /// <summary>
        /// Drops the BSSIDs and clients last heard before the given time and the history
        /// segments up to it.
        /// </summary>
        public void TrimOldData(DateTime trimDateTime)
        {
            foreach (var entry in ItsBssidCollection)
            {
                if (entry.Value.ItsLastSeenDateTime < trimDateTime)
                {
                    ItsBssidCollection.TryRemove(entry.Key, out _);
                }
            }
            foreach (var entry in ItsClientCollection)
            {
                if (entry.Value.ItsLastSeenDateTime < trimDateTime)
                {
                    ItsClientCollection.TryRemove(entry.Key, out _);
                }
            }
            TrimTimeSegmentCollection(trimDateTime);
        }

        public void UpdateLastSignalSince(DateTime referenceTime)
        {
            ItsLastSeenTimeSpan = referenceTime - ItsLastSeenDateTime;
        }
    }
}
