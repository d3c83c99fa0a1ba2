/*
 * Flags Wi-Fi access points and their networks as new when they are missing from a snapshot given
 * before going live. SetStartingDevicesBeforeLive stores the snapshot's MAC keys and SSID names,
 * clears the ESSID flags, marks the existing BSSIDs, then subscribes OnBssidAdded for later
 * additions. LiveStatusChanged drops that subscription when live turns off and restores it when
 * live turns on. Each new BSSID calls LogANewNetwork, which publishes and logs only once per
 * instance.
 */
using RalnoVan.Cloud.Events;
using RalnoVan.Cloud.Models;
using RalnoVan.Infrastructure.Events;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace RalnoVan.Cloud.Services
{
    [Export]
    public class NetworkChangesService  
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IWiFiCollections _wiFiCollections;
        [Import] private Lazy<IUnilyticsLogger> _logger;
        /// <summary>
        /// Holds the snapshot's keys and stays null until SetStartingDevicesBeforeLive runs;
        /// OnBssidAdded treats null as not ready.
        /// </summary>
        private HashSet<ulong> _wasPreSolstice;
        /// <summary>
        /// Holds the snapshot's SSID names; a new BSSID on one of these marks its network as having
        /// a new BSSID rather than as new.
        /// </summary>
        private HashSet<string> _friendlyRenamedSsids;
        private bool _newNetworkLogged;
        private bool _isLive;
        private SubscriptionToken _bssidAddedToken;

        [ImportingConstructor]
        public NetworkChangesService(IEventAggregator eventAggregator, IWiFiCollections wiFiCollections)
        {
            _eventAggregator = eventAggregator;
            _wiFiCollections = wiFiCollections;
            _eventAggregator.GetEvent<LiveStatusChangedEvent>().Subscribe((b) => LiveStatusChanged(b)) ;
        }
        internal void SetStartingDevicesBeforeLive(Dictionary<ulong, string> prewUIBssids)
        {   
            _wasPreSolstice = new HashSet<ulong>(prewUIBssids.Keys);
            var bssidDetailsCollection = _wiFiCollections.WiFiBssidCollection;
            _isLive = true;
            _friendlyRenamedSsids = new HashSet<string>(prewUIBssids.Values);
            foreach(var essid in _wiFiCollections.WiFiEssidCollection.Values)
            {
                // Resets every network so only BSSIDs missing from this snapshot set the flags
                // below.
                essid.IsNew = false;
                essid.HasNewBssid = false;
            }
            foreach (var bssidKvp in bssidDetailsCollection)
            {
                bssidKvp.Value.IsNew = !_wasPreSolstice.Contains(bssidKvp.Key);
                if (!bssidKvp.Value.IsNew || bssidKvp.Value.Essid == null)
                    continue;
                // Example: with snapshot {1:"Home"}, BSSID 2 with Ssid "Home" gets IsNew true, its
                // Essid gets IsNew false and HasNewBssid true, while Ssid "Cafe" would make the
                // network itself new.
                bssidKvp.Value.Essid.IsNew = !_friendlyRenamedSsids.Contains(bssidKvp.Value.Ssid);
                bssidKvp.Value.Essid.HasNewBssid = !bssidKvp.Value.Essid.IsNew;
                LogANewNetwork();
            }
            _bssidAddedToken = _eventAggregator.GetEvent<BssidAddedEvent>().Subscribe(OnBssidAdded, true);
        }

        private void OnBssidAdded(IBssidDetails bssdsAdded)
        {
            // LiveStatusChanged can subscribe before the snapshot exists, so additions are ignored
            // until the snapshot is set.
            if (_isLive == false || _wasPreSolstice == null)
                return;
            if (_wasPreSolstice.Contains(bssdsAdded.MacAddress.Value))
                return;

            bssdsAdded.IsNew = true;
            if (bssdsAdded.Essid != null)
            {
                if (_friendlyRenamedSsids.Contains(bssdsAdded.Ssid))
                    bssdsAdded.Essid.HasNewBssid = true;
                else
                    bssdsAdded.Essid.IsNew = true;
            }
            LogANewNetwork();
        }
        private void LiveStatusChanged(bool isLive)
        {
            _isLive = isLive;
            if (isLive == false)
            {
                // Clearing the token lets the next switch to live subscribe again exactly once.
                if (_bssidAddedToken != null)
                    _eventAggregator.GetEvent<BssidAddedEvent>().Unsubscribe(_bssidAddedToken);
                _bssidAddedToken = null;
            }
            if (isLive && _bssidAddedToken == null)
                _bssidAddedToken = _eventAggregator.GetEvent<BssidAddedEvent>().Subscribe(OnBssidAdded, true);
        }

        private void LogANewNetwork()
        {
            // The flag is never reset, so NewBssidEvent and the NewNetwork event fire at most once
            // per instance.
            if (_newNetworkLogged)
                return;

            _eventAggregator.GetEvent<NewBssidEvent>().Publish(null);
            if (_logger != null)
                _logger.Value.TrackAppEvent(RalnoVanCloudProperties.NewNetwork, null, null);
            _newNetworkLogged = true;
        }
    }
}
