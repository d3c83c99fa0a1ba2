using RalnoVan.Infrastructure.Events;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.WiFi.Core;
using LogBuilder = RalnoVan.Diagnostics.Log;

namespace RalnoVan.WiFiAnalytics.Services
{
    [Export(typeof(ISiteTopologyService))]
    [Export(typeof(IAppDataCollector))]
    public class SiteTopologyService : ISiteTopologyService, IAppDataCollector
    {
        /// <summary>
        /// The value is in dBm.
        /// </summary>
        public const int TOPOLOGY_RSSI_THRESHOLD = -80;

        /// <summary>
        /// Reference entry from the event aggregator.
        /// Set during initialization
        /// </summary>
        private readonly IEventAggregator _eventAggregator;

        /// <summary>
        /// Reference to the WiFiCollections object provided during initialization.
        /// </summary>
        private readonly IWiFiCollections _wiFiCollections;

        /// <summary>
        /// Collection of access points that are in the topology.
        /// </summary>
        private ConcurrentDictionary<int, IAccessPointDetails> _accessPointCollection;

        /// <summary>
        /// Collection of ssids that are in the current topology.
        /// </summary>
        internal HashSet<string> _topologySsids;

        /// <summary>
        /// Collection of all bssids that are in the current topology, and the health of their access points.
        /// </summary>
        internal Dictionary<ulong, int> _bssidHealth;

        /// <summary>
        /// Latest access point collection from ADVI.
        /// </summary>
        internal ConcurrentDictionary<int, IAccessPointDetails> _latestAccessPointCollection;

        /// <summary>
        /// Live status of the site topology.
        /// </summary>
        internal bool _isLive;

        /// <summary>
        /// Indicator to show whether the site topology has been initialized or not.
        /// </summary>
        internal bool _isInitialized;

        /// <summary>
        /// Set the allowed bssids filter for the site topology
        /// </summary>
        private HashSet<string> _allowedBssids;

        private bool _siteLocked;

        public bool ItsSiteLockedFlag
        {
            get => _siteLocked;
            private set => _siteLocked = value;
        }

        public ConcurrentDictionary<int, IAccessPointDetails> ItsAccessPointCollection => _accessPointCollection;

        /// <summary>
        /// Distinct removes a network that belongs to several starred groups, so it is listed once.
        /// </summary>
        public List<IEssidDetails> ItsStarredNetworks =>
            _wiFiCollections.StarredNetworkGroups
               .SelectMany(x => x.ChildNetworks).Distinct().ToList();

        public IReadOnlyList<NetworkGroup> ItsStarredNetworkGroups => _wiFiCollections.StarredNetworkGroups
           .ToList();

        public IEnumerable<IApRadioDetails> GetStarredRadios()
        {
            var starredNetworkGroups = ItsStarredNetworkGroups;
            // A radio shared by several starred groups is returned once per group.
            return starredNetworkGroups.SelectMany(x => x.ApRadios);
        }

        [ImportingConstructor]
        public SiteTopologyService(IEventAggregator eventAggregator, IWiFiCollections wiFiCollections)
        {
            _eventAggregator = eventAggregator;
            // Handlers are subscribed before the collection fields are set. If an event is
            // published during subscription, a handler may find those fields still null.
            SetupEventHandlers();

            _wiFiCollections = wiFiCollections;
            _topologySsids = new HashSet<string>();
            _bssidHealth = new Dictionary<ulong, int>();
            _accessPointCollection = new ConcurrentDictionary<int, IAccessPointDetails>();
        }

        #region Event Handlers
        /// <summary>
        /// Native event handlers
        /// </summary>
        private void SetupEventHandlers()
        {
            // Setup ssid starred/unstarred event handlers
            _eventAggregator.GetEvent<WiFi.Core.Events.StarNetworkRequestEvent>().Subscribe(OnStarNetworkRequest);
            _eventAggregator.GetEvent<WiFi.Core.Events.LiveStatusChangedEvent>().Subscribe(OnLiveStatusChanged);
            _eventAggregator.GetEvent<WiFi.Core.Events.StarredNetworkChangedEvent>().Subscribe(OnStarredNetworkChanged);
            _eventAggregator.GetEvent<WiFiAnalytics.Events.UnstarNetworkWithRelatedRequestEvent>().Subscribe(OnUnstarNetworkWithRelatedRequest);
            _eventAggregator.GetEvent<WiFiAnalytics.Events.StarNetworkWithRelatedRequestEvent>().Subscribe(OnStarNetworkWithRelatedRequest);
            _eventAggregator.GetEvent<WiFiAnalytics.Events.EssidCollectionUpdatedEvent>().Subscribe(OnEssidCollectionUpdated);
            _eventAggregator.GetEvent<SiteTopologyInitializedEvent>().Subscribe(OnSiteTopologyInitialized);
        }

        // Slot for the EssidCollectionUpdatedEvent
        private void OnEssidCollectionUpdated(ICollection<IEssidDetails> added)
        {
            // This is a noop
        }

        // Subscribed to starred/unstarred changes of a network.
        private void OnStarredNetworkChanged(IEssidDetails ssidDetails)
        {
            if (ssidDetails == null)
            {
                return;
            }

            if (!ssidDetails.IsStarred())
            {
                UnstarUnusedNetworkGroup(ssidDetails);
            }
        }

        // Unstars the network group of the given network when no other network of the group is starred.
        private void UnstarUnusedNetworkGroup(IEssidDetails ssidDetails)
        {
            if (ssidDetails == null)
            {
                return;
            }

            // A network with no bssids matches no group, so no group is unstarred.
            foreach (var bssidDetails in ssidDetails.BssidDetails.Values)
            {
                foreach (var group in _wiFiCollections.NetworkGroups.Values)
                {
                    if (!group.TrySatisfiesFilter(bssidDetails))
                    {
                        continue;
                    }

                    // The group is unstarred only when no other child network is still starred;
                    // the network being unstarred is excluded because its flag may already be
                    // false or may still be read as starred.
                    if (!group.ChildNetworks.Any(n => n != ssidDetails && n.IsStarred()))
                    {
                        _wiFiCollections.SetNetworkGroupStarred(group, false);
                    }
                    // The search stops at the first group that matches the first bssid tried, so
                    // at most one group is considered even when several bssids or groups would
                    // match.
                    return;
                }
            }
        }

        // Slot for the Topology Connected event
        private void OnSiteTopologyInitialized(bool siteTopologyInitialized)
        {
            _isInitialized = siteTopologyInitialized;
            LogBuilder.Verbose($"Site topology initialized is {_isInitialized}");
        }

        private void OnStarNetworkRequest(IEssidDetails ssidDetails)
        {
            // While live and either initialized or locked, a star request is ignored, so automatic
            // topology updates and a locked site cannot be changed by these requests; when not
            // live, every request stars the network.
            if (_isLive && (_isInitialized || ItsSiteLockedFlag))
            {
                return;
            }

            StarNetwork(ssidDetails);
        }

        private void OnStarNetworkWithRelatedRequest(IEssidDetails ssidDetails)
        {
            if (ssidDetails == null)
            {
                return;
            }

            var linkedGroups = GetLinkedNetworkGroups(ssidDetails);
            if (linkedGroups.Count == 0)
            {
                return;
            }

            // Every linked group is starred first, then each of its unstarred child networks;
            // StarNetwork skips networks that are already starred, so each is announced only once.
            foreach (var group in linkedGroups)
            {
                _wiFiCollections.SetNetworkGroupStarred(group, true);
                foreach (var essidDetails in group.ChildNetworks)
                {
                    if (!essidDetails.IsStarred())
                    {
                        StarNetwork(essidDetails);
                    }
                }
            }
        }

        private void OnUnstarNetworkWithRelatedRequest(IEssidDetails ssidDetails)
        {
            if (ssidDetails == null)
            {
                return;
            }

            // Only the first group found is used: the search stops after the first bssid that
            // matches any group, so other groups linked through later bssids stay starred.
            NetworkGroup linkedGroup = null;
            foreach (var bssidDetails in ssidDetails.BssidDetails.Values)
            {
                foreach (var group in _wiFiCollections.NetworkGroups.Values)
                {
                    if (group.TrySatisfiesFilter(bssidDetails))
                    {
                        linkedGroup = group;
                        break;
                    }
                }

                if (linkedGroup != null)
                {
                    break;
                }
            }

            // With no linked group, only the given network is unstarred and announced, so
            // subscribers still see the change.
            if (linkedGroup == null)
            {
                ssidDetails.SetStarred(false);
                _eventAggregator.GetEvent<WiFi.Core.Events.StarredNetworkChangedEvent>().Publish(ssidDetails);
                return;
            }

            foreach (var essidDetails in linkedGroup.ChildNetworks)
            {
                if (essidDetails.IsStarred())
                {
                    essidDetails.SetStarred(false);
                    _eventAggregator.GetEvent<WiFi.Core.Events.StarredNetworkChangedEvent>().Publish(essidDetails);
                }
            }

            // The group is unstarred after its child networks, so a starred group with no starred
            // children is never left behind.
            _wiFiCollections.SetNetworkGroupStarred(linkedGroup, false);
        }

        // Triggered on live status (auto site topology) change (user vs computer actions)
        private void OnLiveStatusChanged(bool isLive)
        {
            _isLive = isLive;
            // A null argument makes StarNetwork return at once, so a live status change only
            // records the new status and stars nothing.
            StarNetwork(null);
        }
        #endregion

        #region ISiteTopologyService implementation
        /// <summary>
        /// Returns the bssids of the starred network groups.
        /// </summary>
        public ConcurrentDictionary<ulong, IBssidDetails> GetItsBssidCollection()
        {
            // A bssid in several starred groups is stored once; the entry from the last group read
            // is kept.
            var bssidCollection = new ConcurrentDictionary<ulong, IBssidDetails>();
            foreach (var group in _wiFiCollections.StarredNetworkGroups)
            {
                foreach (var bssidDetails in group.BssidDetails)
                {
                    // Bssid.Value is read without a check, so every bssid in a starred group must
                    // have a value.
                    bssidCollection[bssidDetails.Bssid.Value] = bssidDetails;
                }
            }

            return bssidCollection;
        }

        /// <summary>
        /// Sets the site topology with the provided access point information.
        /// </summary>
        /// <param name="accessPointCollection">Access point collection provided by ADVI containing the sites information.</param>
        public void InitializeFromRampart(ConcurrentDictionary<int, IAccessPointDetails> accessPointCollection)
        {
            // A locked site keeps its topology; both initializers return without change until
            // UnlockSiteSelection is called.
            if (ItsSiteLockedFlag)
            {
                return;
            }

            // Order matters here: the old topology and stars are cleared before the new access
            // points are read, so ssids from an earlier site are not starred again.
            ClearTopology();
            UnstarAllNetworks();
            _latestAccessPointCollection = accessPointCollection;
            UpdateTopologyFromAccessPoints();
            StarTopologySsids();
        } // InitializeFromRampart()

        public void InitializeWithSsidList(List<string> ssidList)
        {
            if (ItsSiteLockedFlag)
            {
                return;
            }

            ClearTopology();
            UnstarAllNetworks();

            // Duplicate names collapse in the set, and each ssid is starred at most once.
            foreach (var ssid in ssidList)
            {
                _topologySsids.Add(ssid);
            }

            StarTopologySsids();
        }

        public void LockSiteSelection()
        {
            if (ItsSiteLockedFlag)
            {
                return;
            }

            // Health is passed to the radios only once, when the site becomes locked; later calls
            // return early until the site is unlocked.
            ItsSiteLockedFlag = true;
            UpdateRadioHealthFromTopology();
        }

        public void UnlockSiteSelection()
        {
            ItsSiteLockedFlag = false;
        }

        public void SetAllowedBssidsFilter(HashSet<string> allowedBssids)
        {
            _allowedBssids = allowedBssids;
        }

        /// <summary>
        /// Checks whether the bssid or its ssid belongs to the locked site topology.
        /// </summary>
        /// <param name="bssidDetails">incoming bssidDetails</param>
        /// <returns>False if the site is not locked, otherwise true if the bssid or its ssid is in the topology.</returns>
        public bool TryAddBssidInSiteTopology(IBssidDetails bssidDetails)
        {
            if (!ItsSiteLockedFlag)
            {
                return false;
            }

            // Bssid.Value is read without a null check, so every bssid passed here must have a
            // value.
            var bssid = bssidDetails.Bssid.Value;
            var isKnownBssid = _bssidHealth.ContainsKey(bssid);

            // The non-short-circuit "|" is used, but both sides have no side effects, so the
            // result matches "||": true when either the ssid or the bssid is in the topology.
            return _topologySsids.Contains(bssidDetails.SSID) | isKnownBssid;
        }
        #endregion

        #region SSID Star/Unstar Methods
        // Stars the networks of the ssids that are in the topology and allowed by the bssid filter
        private void StarTopologySsids()
        {
            foreach (var ssidString in _topologySsids)
            {
                _wiFiCollections.EssidCollection.TryGetValue(ssidString, out IEssidDetails details);
                if (details == null)
                {
                    continue;
                }

                // A null filter allows every network; an empty filter allows none, because no
                // bssid can match it.
                if (_allowedBssids != null)
                {
                    // The filter compares the text form of each bssid, so the strings in the
                    // allowed set must use the same format that Bssid.ToString produces.
                    var bssidTokenList = details.BssidDetails.Values.Select(bssid => bssid.Bssid.ToString()).ToList();
                    if (!bssidTokenList.Any(IsAllowedBssid))
                    {
                        continue;
                    }
                }

                StarNetwork(details);
            }
        }

        // Stars the network and its linked network groups
        private void StarNetwork(IEssidDetails ssidDetails)
        {
            // A network that is already starred is not announced again and its groups are not
            // starred again.
            if (ssidDetails == null || ssidDetails.IsStarred())
            {
                return;
            }

            ssidDetails.SetStarred(true);
            _eventAggregator.GetEvent<WiFi.Core.Events.StarredNetworkChangedEvent>().Publish(ssidDetails);
            StarLinkedNetworkGroups(ssidDetails);
        }

        private void StarLinkedNetworkGroups(IEssidDetails ssidDetails)
        {
            if (ssidDetails == null)
            {
                return;
            }

            var linkedGroups = GetLinkedNetworkGroups(ssidDetails);
            if (linkedGroups.Count == 0)
            {
                return;
            }

            foreach (var group in linkedGroups)
            {
                _wiFiCollections.SetNetworkGroupStarred(group, true);
            }
        }

        // Generates a collection of NetworkGroups that refer to the same SSID
        private HashSet<NetworkGroup> GetLinkedNetworkGroups(IEssidDetails x)
        {
            var linkedGroups = new HashSet<NetworkGroup>();

            if (x != null)
            {
                foreach (var bssid in x.BssidDetails.Values)
                {
                    foreach (var group in _wiFiCollections.NetworkGroups.Values)
                    {
                        if (group.TrySatisfiesFilter(bssid))
                        {
                            linkedGroups.Add(group);
                            // Only the first group matching each bssid is added; the set drops a
                            // group that several bssids lead to.
                            break; //stop searching if you've already found it
                        }
                    }
                }
            }

            return linkedGroups;
        }

        // Unstars every starred network and its network group
        private void UnstarAllNetworks()
        {
            // The starred groups are copied first because SetNetworkGroupStarred changes the set
            // being enumerated, and enumerating it live could throw.
            var groups = _wiFiCollections.StarredNetworkGroups.ToList();
            foreach (var group in groups)
            {
                foreach (var essidDetails in group.ChildNetworks)
                {
                    if (essidDetails.IsStarred())
                    {
                        essidDetails.SetStarred(false);
                        _eventAggregator.GetEvent<WiFi.Core.Events.StarredNetworkChangedEvent>().Publish(essidDetails);
                    }
                }

                _wiFiCollections.SetNetworkGroupStarred(group, false);
            }
        }
        #endregion

        #region Site Topology Update ReGeneration Functions
        // Populates the bssid health map and the ssid list from the latest access points
        private void UpdateTopologyFromAccessPoints()
        {
            foreach (var accessPoint in _latestAccessPointCollection.Values)
            {
                var health = accessPoint.Health;
                if (accessPoint.Radio24GHz != null)
                {
                    UpdateApRadioStatusMaps(accessPoint.Radio24GHz, health);
                }
                if (accessPoint.Radio5GHz != null)
                {
                    UpdateApRadioStatusMaps(accessPoint.Radio5GHz, health);
                }
                if (accessPoint.Radio6GHz != null)
                {
                    UpdateApRadioStatusMaps(accessPoint.Radio6GHz, health);
                }
            }
        }

        private void UpdateApRadioStatusMaps(IApRadioDetails radio, int e)
        {
            foreach (var bssid in radio.ItsBssidDetails.Values)
            {
                // A bssid that appears under more than one access point keeps the health of the
                // last one read.
                _bssidHealth[bssid.Bssid.Value] = e;
                // Radios whose bssids have no ssid still add their health, so
                // TryAddBssidInSiteTopology can match them by bssid alone.
                if (!string.IsNullOrEmpty(bssid.SSID))
                {
                    _topologySsids.Add(bssid.SSID);
                }
            }
        }

        // Passes the access point health on to the radios of the ssids in the topology
        private void UpdateRadioHealthFromTopology()
        {
            var essidCollection = _wiFiCollections.EssidCollection;
            foreach (var ssidString in _topologySsids)
            {
                if (essidCollection.ContainsKey(ssidString))
                {
                    foreach (var bssidDetails in essidCollection[ssidString].BssidDetails.Values)
                    {
                        UpdateRadioHealth(bssidDetails);
                    }
                }
            }
        }

        private void UpdateRadioHealth(IBssidDetails bssidDetails)
        {
            // A bssid without a radio is skipped, and its health stays only in the map.
            var radio = bssidDetails.ApRadioDetails;
            if (radio == null)
            {
                return;
            }

            // Topology health is copied only when the radio has no positive health of its own, so
            // a value above zero on the radio is never overwritten.
            if (_bssidHealth.TryGetValue(bssidDetails.Bssid.Value, out int health) && radio.Health <= 0)
            {
                radio.Health = health;
            }
        }

        // Clears the collections of the site topology
        private void ClearTopology()
        {
            _bssidHealth.Clear();
            _topologySsids.Clear();
            // The access point collection is cleared here but never filled in this class, so
            // ItsAccessPointCollection stays empty after each initialization.
            _accessPointCollection.Clear();
        }
        #endregion

        /// <summary>
        /// Collects the site topology component information
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> CollectAppCloseData()
        {
            List<IEssidDetails> starredNetworks = ItsStarredNetworks;
            // The flag is true for one or more starred networks; only the first distinct network
            // in group order is reported.
            bool hasMultipleStarredNetworks = starredNetworks.Count > 0;
            Dictionary<string, string> appCloseData = new Dictionary<string, string>();
            // Keys are added once to a fresh dictionary, so Add cannot meet a duplicate key.
            appCloseData.Add("has_starred_network", hasMultipleStarredNetworks ? "true" : "false");
            if (hasMultipleStarredNetworks)
            {
                IEssidDetails firstStarredNetwork = starredNetworks.First();
                appCloseData.Add("network_phy_types", WiFiFormater.FormatEnumCollection(firstStarredNetwork.PhyTypes));
                appCloseData.Add("network_bssids_seen", firstStarredNetwork.BssidCount.ToString());
                appCloseData.Add("network_security", WiFiFormater.FormatEnumCollection(firstStarredNetwork.SecurityTypes));
                appCloseData.Add("network_vendors", firstStarredNetwork.VendorNames);
            }
            return appCloseData;
        }

        /// <summary>
        /// Determines if a bssid is member of the allowed list
        /// </summary>
        /// <param name="bssid">BSSID to check for membership</param>
        /// <returns>True if member of the allowed list. False otherwise</returns>
        private bool IsAllowedBssid(string bssid)
        {
            return _allowedBssids.Contains(bssid);
        }
    }
}
