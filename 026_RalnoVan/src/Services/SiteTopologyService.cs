using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Controller;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Interface;
using RalnoVan.View;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Windows.Events;

namespace RalnoVan.Services
{
    /// <summary>
    /// Exported both under the interface and as the concrete type, so importers of either contract
    /// can be composed with it.
    /// </summary>
    [Export(typeof(ISiteTopologyService))]
    [Export(typeof(SiteTopologyService))]
    public class SiteTopologyService : ISiteTopologyService
    {
        private IEventAggregator itsEventAggregator;
        private INetworkDataProvider itsNetworkDataProvider;
        /// <summary>
        /// Set from SiteTopologyInitializedEvent; once true, starred-network change requests from
        /// the UI are ignored.
        /// </summary>
        private bool itsUiRegistrationEstablishedFlag;
        private HashSet<string> itsSitePreferredSsidList;
        private INetworkDataGroup itsPrimaryIfSSidPreferrence;
        private IMacAddress itsConnectedBssid;
        private SubscriptionToken itsWifiTableDataAvailableFilteredSubscriptionToken;

        /// <summary>
        /// Only ever read in the code shown; while true, initialization and change requests are all
        /// skipped.
        /// </summary>
        private bool _ItsSiteLockedFlag;
        public bool ItsSiteLockedFlag
        {
            get { return _ItsSiteLockedFlag; }
        }

        [ImportingConstructor]
        public SiteTopologyService(IEventAggregator eventAggregator, INetworkDataProvider networkDataProvider)
        {
            this.itsEventAggregator = eventAggregator;
            this.itsNetworkDataProvider = networkDataProvider;
            
            // Subscriptions are made before the preferred list exists; a handler raised
            // synchronously during subscription would see a null set.
            this.SubscribeToEvents();
            this.InitSitePreferredSsidList();
        }

        #region Subscribe To Events
        private void SubscribeToEvents()
        {
            this.itsEventAggregator.GetEvent<StarredNetworkChangeRequestEvent>().Subscribe(this.OnStarredNetworkChangeRequest);
            this.itsEventAggregator.GetEvent<ConnectedMacAddressChangedEvent>().Subscribe(this.ConnectedMacAddressHandler);
            this.itsEventAggregator.GetEvent<SiteTopologyInitializedEvent>().Subscribe(this.OnSiteTopologyInitialized);
        }

        private void InitSitePreferredSsidList()
        {
            this.itsSitePreferredSsidList = new HashSet<string>();
        }
        #endregion

        #region Event Handlers
        private void OnSiteTopologyInitialized(bool uiRegistrationEstablishedFlag)
        {
            this.itsUiRegistrationEstablishedFlag = uiRegistrationEstablishedFlag;
        }

        private void ConnectedMacAddressHandler(IMacAddress connectedMac)
        {
            this.itsConnectedBssid = connectedMac;
            // The token doubles as a "subscribed" marker, so repeated connected-MAC changes never
            // stack more than one WifiDataAvailableEvent subscription.
            if (this.itsWifiTableDataAvailableFilteredSubscriptionToken == null)
            {
                // Subscribe to table updates to see when WifiTableData is available to match connectedMAC
                this.itsWifiTableDataAvailableFilteredSubscriptionToken = this.itsEventAggregator.GetEvent<WifiDataAvailableEvent>().Subscribe(this.OnWifiDataAvailableChanged, true);
            }
        }

        /// <summary>
        /// One-shot handler: the first event carrying at least one radio row unsubscribes and stars
        /// the group holding the connected BSSID.
        /// </summary>
        private void OnWifiDataAvailableChanged(WifiTableRowListEventArgs wifiListEventArgs)
        {
            if (wifiListEventArgs?.ItsWifiTableData != null && wifiListEventArgs.ItsWifiTableData.ItsRadioRows.Count > 0)
            {
                // once we've gotten the wifi table data, unsubscribe from the event
                if (this.itsWifiTableDataAvailableFilteredSubscriptionToken != null)
                {
                    // Unsubscribing before the lookup keeps later table updates from re-running
                    // the match; a new MAC change subscribes again.
                    this.itsEventAggregator.GetEvent<WifiDataAvailableEvent>().Unsubscribe(this.itsWifiTableDataAvailableFilteredSubscriptionToken);
                    this.itsWifiTableDataAvailableFilteredSubscriptionToken = null;
                }

                // make sure that our connected mac address has been set
                if (this.itsConnectedBssid != null)
                {
                    INetworkDataGroup foundGroup = TryGetRadioForBssid(this.itsConnectedBssid);
                    // A BSSID not found in any group gives null, which clears the starred network
                    // and publishes null if one was set.
                    this.SetStarredNetworkAndPublish(foundGroup);
                }
            }
        }
        
        private void OnStarredNetworkChangeRequest(INetworkDataGroup requestedNetworkData)
        {
            // ignore requests once the UI registration is established or if we are site locked
            if (!this.itsUiRegistrationEstablishedFlag && !ItsSiteLockedFlag)
            {
                this.SetStarredNetworkAndPublish(requestedNetworkData);
            }
        }
        #endregion

        #region Initialize

        /// <summary>
        /// Rebuilds the preferred list from the given SSIDs, skipping null or empty ones, and
        /// recomputes the starred group; a null list throws when enumerated.
        /// </summary>
        public void InitializeFromRampart(List<string> accessPointSsidList)
        {
            if (ItsSiteLockedFlag) return;

            ClearSsidList();
            this.InitSsidListWithAccessPointSSids(accessPointSsidList);
            this.RecalculateTopology();
        }

        /// <summary>
        /// Replaces the preferred ssid list with the given ssid
        /// </summary>
        /// <param name="ssid"></param>
        public void InitializeWithSsid(string ssid)
        {
            // Unlike InitializeFromRampart this does not recalculate, so nothing is published
            // until something else triggers it.
            if (ItsSiteLockedFlag) return;

            ClearSsidList();
            // A null or empty ssid is added as given here, unlike AddSsidToList.
            this.itsSitePreferredSsidList.Add(ssid);
        }
        #endregion

        /// <summary>
        /// Based on the essid list or connected ap, we find the proper radio group to star
        /// </summary>
        private void RecalculateTopology()
        {
            int essidListSize = this.itsSitePreferredSsidList.Count;

            // If there are no ssids, we can't make a decision.
            if (essidListSize == 0)
            {
                return;
            }

            // HashSet order is unspecified, so "first" is whichever SSID the set enumerates first,
            // not the first one inserted.
            INetworkDataGroup starInTopology = this.TryGetRadioForSsid(this.itsSitePreferredSsidList.FirstOrDefault());

            // With one SSID the result is published even when no radio serves it, which publishes
            // null.
            if (essidListSize == 1)
            {
                // solo essid is all we need to reach decision
                this.SetStarredNetworkAndPublish(starInTopology);
                return;
            }

            INetworkDataGroup candidate;
            // Starting at 0 means a group must report at least one client to replace the fallback
            // from the first SSID.
            int maxConnectedCount = 0;

            // find the proper primary group to star
            foreach (string ssidAnchor in this.itsSitePreferredSsidList)
            {
                candidate = this.TryGetRadioForSsid(ssidAnchor);
                if (candidate != null)
                {
                    // A connected group wins outright, even over groups with more clients.
                    if (candidate.ItsMemberConnectedFlag)
                    {
                        // Since this radio is connected, we are going to make it's SSID the primary SSID.
                        // In the case of multiple connected SSIDs, the first one in the set enumeration is chosen.
                        starInTopology = candidate;
                        break;
                    }
                    // otherwise prefer the group with the most clients
                    if (candidate.ItsClientCount.HasValue && candidate.ItsClientCount > maxConnectedCount)
                    {
                        maxConnectedCount = candidate.ItsClientCount.Value;
                        starInTopology = candidate;
                    }
                }
            }
            this.SetStarredNetworkAndPublish(starInTopology);
        }

        /// <summary>
        /// Set the itsPrimaryIfSSidPreferrence and broadcast if it has changed
        /// </summary>
        /// <param name="newPrimary"></param>
        private void SetStarredNetworkAndPublish(INetworkDataGroup newPrimary)
        {
            // Reference comparison; publishing happens only on change, so re-selecting the same
            // group raises no event.
            if (itsPrimaryIfSSidPreferrence != newPrimary)
            {
                itsPrimaryIfSSidPreferrence = newPrimary;
                this.itsEventAggregator.GetEvent<StarredNetworkUpdatedEvent>().Publish(newPrimary);
            }
        }

        /// <summary>
        /// Fetch the radio group that is serving the ssid
        /// </summary>
        /// <param name="ssid"></param>
        /// <returns></returns>
        private INetworkDataGroup TryGetRadioForSsid(string ssid)
        {
            foreach (INetworkDataGroup radioGroup in this.itsNetworkDataProvider.GetAllRadioGroups())
            {
                foreach (IAccessPoint ap in radioGroup.ItsMembers)
                {
                    // First match wins; an SSID served by several groups always maps to the first
                    // group the provider returns. A null ItsSsid on an access point would throw
                    // here.
                    if (ap.ItsSsid.Equals(ssid))
                    {
                        return radioGroup;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Fetch the radio group that has the BSSID of interest from the network provider
        /// </summary>
        /// <param name="bssid"></param>
        /// <returns></returns>
        private INetworkDataGroup TryGetRadioForBssid(IMacAddress bssid)
        {
            foreach (INetworkDataGroup radioGroup in this.itsNetworkDataProvider.GetAllRadioGroups())
            {
                foreach (IAccessPoint ap in radioGroup.ItsMembers)
                {
                    if (ap.ItsBssid.Equals(bssid))
                    {
                        return radioGroup;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Populate the essid list with AP's
        /// </summary>
        /// <param name="accessPointSsidList"></param>
        private void InitSsidListWithAccessPointSSids(List<string> accessPointSsidList)
        {
            foreach (string ssid in accessPointSsidList)
            {
                this.AddSsidToList(ssid);
            }
        }

        /// <summary>
        /// Add ssid if it's not null or empty.
        /// </summary>
        /// <param name="ssid">ssid to be added</param>
        private void AddSsidToList(string ssid)
        {
            if (string.IsNullOrEmpty(ssid)) return;
            this.itsSitePreferredSsidList.Add(ssid);
        }

        /// <summary>
        /// This function clears the essid hashset
        /// </summary>
        private void ClearSsidList()
        {
            this.itsSitePreferredSsidList.Clear();
        }

        #region Star mechanics
        public System.Collections.Concurrent.ConcurrentDictionary<string,RadioGroup> GetRadiosInTopology()
        {
            // Keyed by group identifier, so several SSIDs served by the same group appear once.
            ConcurrentDictionary<string,RadioGroup> preferredRadioGroups = new ConcurrentDictionary<string,RadioGroup>();

            foreach (string essid in this.itsSitePreferredSsidList)
            {
                // Groups that are not RadioGroup instances are dropped along with SSIDs that have
                // no serving group.
                RadioGroup bands = TryGetRadioForSsid(essid) as RadioGroup;

                if (bands == null)
                {
                    continue;
                }

                preferredRadioGroups.TryAdd(bands.ItsIdentifier, bands);
            }
            return preferredRadioGroups;
        }
        #endregion

    }
}
