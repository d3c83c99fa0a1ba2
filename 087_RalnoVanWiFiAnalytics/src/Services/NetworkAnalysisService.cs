/*
 * Derives configuration and performance observations about the active network group from scanned
 * Wi-Fi data. It keeps them in two concurrent dictionaries keyed by band and observation type.
 * Subscriptions made in the constructor drive it: a starred-group change picks the active group
 * from the site topology, and that path and the ESSID collection event both lead to RunAnalysis.
 * The Run...Observation helpers test BSSIDs, clients and channels against Thresholds values and
 * ask the observation operation service whether a finding may be stored. Each stored or removed
 * observation publishes the combined count, and SetActiveGroup or SetStarredNetwork first clear
 * every observation and in-range list.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Enums;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Helpers;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFiAnalytics.Models;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;

namespace RalnoVan.WiFiAnalytics.Services
{
    [Export(typeof(INetworkAnalysisService))]
    [Export(typeof(IAppDataCollector))]
    public partial class NetworkAnalysisService : INetworkAnalysisService, IAppDataCollector
    {
        #region Variable Declaration

        /// <summary>
        /// Used both to subscribe to topology and collection events and to publish the observation
        /// count after each change to the dictionaries.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Source of all scanned BSSIDs, ESSIDs and channels; the neighbor, printer and
        /// channel-recommendation checks read it directly rather than going through the active
        /// group.
        /// </summary>
        private readonly IWiFiCollections _wifiCollections;
        private readonly ScanningStateModel _scanningStateModel;
        /// <summary>
        /// Decides through IsObservationAllowed whether a finding may be stored, and records
        /// dismissed or deleted observations.
        /// </summary>
        private readonly ObservationOperationService _observationOperationService;
        /// <summary>
        /// Supplies the network groups that UpdateActiveNetworkGroup and GetNetworkGroupForEssid
        /// search.
        /// </summary>
        private readonly ISiteTopologyService _siteTopologyService;

        /// <summary>
        /// Filled in by composition after construction, so it can be null; each use checks it for
        /// null before reading Value.
        /// </summary>
        [Import]
        private Lazy<IUnilyticsLogger> _unilyticsLogger;

        /// <summary>
        /// Set to empty on each reset; CollectAppCloseData adds it to the close data only while it
        /// is non-empty.
        /// </summary>
        private string _itsStarredNetworkTaxonomySignature5Ghz;
        /// <summary>
        /// Both dictionaries are keyed by GetObservationKey, so each holds at most one observation
        /// per band and observation type.
        /// </summary>
        private ConcurrentDictionary<string, Observation> _itsConfigurationObservations;
        private ConcurrentDictionary<string, Observation> _itsPerformanceObservations;

        private bool _itsIsQbssSupported;
        /// <summary>
        /// Set by ComputeQbssSupport to whether any BSSID reported a QBSS station count above zero,
        /// and exposed through ItsHasQbssFlag.
        /// </summary>
        private bool _itsHasQbssFlag;
        private bool _itsIsPausedFromUser;
        private IEssidDetails _itsStarredNetwork;
        private NetworkGroup _itsActiveNetworkGroup;
        /// <summary>
        /// Per-band lists of BSSIDs whose signal is at least Thresholds.InRangeSignal, maintained
        /// by UpdateInRangeList and cleared in place on reset.
        /// </summary>
        private List<IBssidDetails> _itsInRange24GhzBssids;
        private List<IBssidDetails> _itsInRange5GhzBssids;
        private List<IBssidDetails> _itsInRange6GhzBssids;
        /// <summary>
        /// RunClientAirtimeObservation reads the 2.4 GHz total and needs it to be at least three.
        /// </summary>
        private int _itsTotal24GhzBssids;
        private int _itsTotal5GhzBssids;
        private int _itsTotal6GhzBssids;

        #endregion Variable Declaration

        #region Properties

        /// <summary>
        /// Set together with ItsActiveNetworkGroup: SetActiveGroup uses the group's primary ESSID,
        /// while SetStarredNetwork uses the ESSID passed in.
        /// </summary>
        public IEssidDetails ItsStarredNetwork
        {
            get { return _itsStarredNetwork; }
            private set { _itsStarredNetwork = value; }
        }

        /// <summary>
        /// Null when no group is active; each helper below that reads it then returns an empty
        /// list, zero or false.
        /// </summary>
        public NetworkGroup ItsActiveNetworkGroup
        {
            get { return _itsActiveNetworkGroup; }
            private set { _itsActiveNetworkGroup = value; }
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so callers see later additions and the Clear
        /// done by ResetActiveNetworkGroup.
        /// </summary>
        public ConcurrentDictionary<string, Observation> ItsConfigurationObservations
        {
            get
            {
                return _itsConfigurationObservations;
            }
        }

        public ConcurrentDictionary<string, Observation> ItsPerformanceObservations
        {
            get
            {
                return _itsPerformanceObservations;
            }
        }

        /// <summary>
        /// The private setter is used only during construction; resets clear the same list
        /// instance, so references already handed out stay valid.
        /// </summary>
        public List<IBssidDetails> ItsInRange24GhzBssids
        {
            get { return _itsInRange24GhzBssids; }
            private set { _itsInRange24GhzBssids = value; }
        }

        public List<IBssidDetails> ItsInRange5GhzBssids
        {
            get { return _itsInRange5GhzBssids; }
            private set { _itsInRange5GhzBssids = value; }
        }

        public List<IBssidDetails> ItsInRange6GhzBssids
        {
            get { return _itsInRange6GhzBssids; }
            private set { _itsInRange6GhzBssids = value; }
        }

        public int ItsTotal24GhzBssids
        {
            get { return _itsTotal24GhzBssids; }
            private set { _itsTotal24GhzBssids = value; }
        }

        public int ItsTotal5GhzBssids
        {
            get { return _itsTotal5GhzBssids; }
            private set { _itsTotal5GhzBssids = value; }
        }

        public int ItsTotal6GhzBssids
        {
            get { return _itsTotal6GhzBssids; }
            private set { _itsTotal6GhzBssids = value; }
        }

        /// <summary>
        /// Result of the last ComputeQbssSupport call; false until that method has run.
        /// </summary>
        public bool ItsHasQbssFlag
        {
            get { return _itsHasQbssFlag; }
        }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// Composition calls this constructor with the five dependencies and exports the instance
        /// under both interfaces.
        /// </summary>
        [ImportingConstructor]
        public NetworkAnalysisService(IEventAggregator eventAggregator,
            IWiFiCollections wiFiCollections,
            ScanningStateModel scanningStateModel,
            ObservationOperationService observationOperationService,
            ISiteTopologyService siteTopologyService)
        {
            // Inject services/utilities
            _eventAggregator = eventAggregator;
            _wifiCollections = wiFiCollections;
            _scanningStateModel = scanningStateModel;
            _observationOperationService = observationOperationService;
            _siteTopologyService = siteTopologyService;

            // Must come before SetUpAnalysisService: once subscribed, the handlers reach
            // RunAnalysis and ResetActiveNetworkGroup, which use these collections.
            InitializeObservationCollections();
            SetUpAnalysisService();
        }

        #endregion Constructor

        #region Public Methods

        /// <summary>
        /// Creates the observation dictionaries and the in-range BSSID lists.
        /// </summary>
        private void InitializeObservationCollections()
        {
            // Created only here; later code clears and refills these collections but never
            // replaces them.
            _itsConfigurationObservations = new ConcurrentDictionary<string, Observation>();
            _itsPerformanceObservations = new ConcurrentDictionary<string, Observation>();
            ItsInRange24GhzBssids = new List<IBssidDetails>();
            ItsInRange5GhzBssids = new List<IBssidDetails>();
            ItsInRange6GhzBssids = new List<IBssidDetails>();
        }

        private void SetUpAnalysisService()
        {
            // Starred-group changes choose the active group; the ESSID collection event runs the
            // analysis again on each refresh.
            _eventAggregator.GetEvent<StarredNetworkGroupsChangedEvent>().Subscribe(OnStarredNetworkGroupsChanged);
            _eventAggregator.GetEvent<PreEssidCollectionUpdatedEvent>().Subscribe(OnPreEssidCollectionUpdated);
        }

        /// <summary>
        /// Runs the analysis when the ESSID collection is about to be updated.
        /// </summary>
        /// <param name="e">Event Arguments</param>
        private void OnPreEssidCollectionUpdated(EventArgs e)
        {
            // The event arguments are ignored; every raised event triggers a full analysis.
            RunAnalysis();
        }

        /// <summary>
        /// Updates the active network group when the starred network groups change.
        /// </summary>
        /// <param name="group">Starred Network Group</param>
        private void OnStarredNetworkGroupsChanged(NetworkGroup group)
        {
            UpdateActiveNetworkGroup(group);
        }

        /// <summary>
        /// Keeps the active network group in sync with the current site topology.
        /// </summary>
        /// <param name="group">Starred Network Group</param>
        private void UpdateActiveNetworkGroup(NetworkGroup group)
        {
            // Queried on each change so the decision uses the current topology rather than an
            // earlier list.
            IReadOnlyList<NetworkGroup> networkGroups = _siteTopologyService.GetSiteTopology();

            // With no groups at all, observations and lists are cleared and both the starred ESSID
            // and the active group are dropped.
            if (networkGroups == null || networkGroups.Count == 0)
            {
                ResetActiveNetworkGroup();
                ItsStarredNetwork = null;
                ItsActiveNetworkGroup = null;
                return;
            }

            // The current active group still exists, so it is kept; analysis is repeated only when
            // the changed group is that same group. Example: with A active, a change reporting B
            // returns without any analysis.
            if (ItsActiveNetworkGroup != null && networkGroups.Contains(ItsActiveNetworkGroup))
            {
                if (ItsActiveNetworkGroup == group)
                {
                    RunAnalysis();
                }

                return;
            }

            // With no usable active group, the reported group is preferred when it is starred and
            // still part of the topology.
            if (group != null && group.IsStarred() && networkGroups.Contains(group))
            {
                SetActiveGroup(group);
                return;
            }

            // Otherwise falls back to the first group in the topology, which is non-empty at this
            // point.
            SetActiveGroup(networkGroups[0]);
        }

        /// <summary>
        /// Stars the given ESSID and activates the network group that holds it.
        /// </summary>
        /// <param name="essidDetails">ESSID to star</param>
        private void SetStarredNetwork(IEssidDetails essidDetails)
        {
            // The reset comes before the new ESSID is set, so observations from the previous group
            // never stay attached to the new one.
            ResetActiveNetworkGroup();
            ItsStarredNetwork = essidDetails;
            // Null when the ESSID is null or no group contains it; the starred ESSID then stays
            // set, but no analysis runs.
            ItsActiveNetworkGroup = GetNetworkGroupForEssid(essidDetails);

            if (ItsActiveNetworkGroup != null)
            {
                RunAnalysis();
            }
        }

        /// <summary>
        /// Public way to switch groups; passing null clears everything and leaves no starred ESSID
        /// or active group, without running analysis.
        /// </summary>
        public void SetActiveGroup(NetworkGroup group)
        {
            ResetActiveNetworkGroup();
            ItsActiveNetworkGroup = group;
            // The group's primary ESSID becomes the starred network, so on this path
            // ItsStarredNetwork follows the chosen group.
            ItsStarredNetwork = group != null ? group.PrimaryEssid : null;

            if (ItsActiveNetworkGroup != null)
            {
                RunAnalysis();
            }
        }

        /// <summary>
        /// Returns the NetworkGroup which holds the ESSID.
        /// </summary>
        /// <param name="essidDetails"></param>
        private NetworkGroup GetNetworkGroupForEssid(IEssidDetails essidDetails)
        {
            if (essidDetails == null)
            {
                return null;
            }

            // Returns the first group in topology order that contains the ESSID; later groups that
            // also hold it are not considered.
            foreach (NetworkGroup networkGroup in _siteTopologyService.GetSiteTopology())
            {
                if (networkGroup.ContainsEssid(essidDetails))
                {
                    return networkGroup;
                }
            }

            return null;
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Computes all the BSSIDs in all the ESSIDs of the Active Network Group.
        /// </summary>
        private List<IBssidDetails> GetAllBssidsFromEssidInActiveNetworkGroup()
        {
            if (ItsActiveNetworkGroup == null)
            {
                return new List<IBssidDetails>();
            }

            // Concatenates the BSSID values of every child ESSID without deduplication, so a BSSID
            // listed under two ESSIDs appears twice.
            List<IBssidDetails> allBssidsInAllEssids = new List<IBssidDetails>();
            foreach (IEssidDetails essidDetails in ItsActiveNetworkGroup.ChildEssids)
            {
                allBssidsInAllEssids.AddRange(essidDetails.ChildBssids.Values);
            }

            return allBssidsInAllEssids;
        }

        private IEnumerable<IClientDetails> GetAllUniqueClientsFromEssidInActiveNetworkGroup()
        {
            if (ItsActiveNetworkGroup == null)
            {
                return Enumerable.Empty<IClientDetails>();
            }

            // Keyed by MAC value so a client seen under several ESSIDs is returned once, and the
            // entry from the last ESSID visited wins. Example: a client in ESSIDs X then Y yields
            // the Y entry.
            Dictionary<ulong, IClientDetails> uniqueClients = new Dictionary<ulong, IClientDetails>();

            foreach (IEssidDetails essidDetails in ItsActiveNetworkGroup.ChildEssids)
            {
                foreach (IClientDetails client in essidDetails.ChildClients.Values)
                {
                    uniqueClients[client.MacAddress.Value] = client;
                }
            }

            // Returns the dictionary's values collection; callers call ToList before looping over
            // it.
            return uniqueClients.Values;
        }

        /// <summary>
        /// Computes the total number of BSSIDs that are detected in all the ESSIDs of the Active Network Group.
        /// </summary>
        private int CountTotalBssidsInActiveNetworkGroup()
        {
            if (ItsActiveNetworkGroup == null)
            {
                return 0;
            }

            // Sums each ESSID's own BssidCount rather than counting the entries in ChildBssids.
            return ItsActiveNetworkGroup.ChildEssids.Sum(essidDetails => essidDetails.BssidCount);
        }

        /// <summary>
        /// Computes whether the BSSID belongs to one of the ESSIDs of the Active Network Group.
        /// </summary>
        private bool IsBssidInActiveNetworkGroup(IBssidDetails bssidDetails)
        {
            if (ItsActiveNetworkGroup == null || bssidDetails == null)
            {
                return false;
            }

            foreach (IEssidDetails essidDetails in ItsActiveNetworkGroup.ChildEssids)
            {
                // Matches by MAC value against the ESSIDs' BSSID dictionaries, so a different
                // object with the same MAC still counts as a member.
                if (essidDetails.ChildBssids.ContainsKey(bssidDetails.MacAddress.Value))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Computes whether the ESSID is one of the ESSIDs of the Active Network Group.
        /// </summary>
        private bool IsEssidInActiveNetworkGroup(IEssidDetails essidDetails)
        {
            if (ItsActiveNetworkGroup == null || essidDetails == null)
            {
                return false;
            }

            // Uses the collection's Contains, so membership depends on how the ESSID objects
            // compare for equality.
            return ItsActiveNetworkGroup.ChildEssids.Contains(essidDetails);
        }

        /// <summary>
        /// Counts the access point radios; BSSIDs without a known radio count on their own.
        /// </summary>
        private int CountAccessPointRadios(List<IBssidDetails> bssids)
        {
            if (bssids == null || bssids.Count == 0)
            {
                return 0;
            }

            // Example: BSSIDs b1 and b2 on radio R plus b3 with no radio give one unique radio
            // plus one radio-less BSSID, so the count is 2.
            HashSet<IApRadioDetails> uniqueApRadios = new HashSet<IApRadioDetails>();
            int bssidsWithoutRadio = 0;

            foreach (IBssidDetails bssid in bssids)
            {
                if (bssid.ApRadioDetails == null)
                {
                    bssidsWithoutRadio += 1;
                }
                else
                {
                    uniqueApRadios.Add(bssid.ApRadioDetails);
                }
            }

            return uniqueApRadios.Count + bssidsWithoutRadio;
        }

        /// <summary>
        /// Computes the airtime used by the Active Network Group on a channel.
        /// </summary>
        private double CalculateNetworkAirtimeOnChannel(uint channel, ChannelBand channelBand)
        {
            if (ItsActiveNetworkGroup == null)
            {
                return 0;
            }

            double airtimeOnChannel = 0;
            // Radios already counted in this call, so each radio adds its airtime at most once per
            // channel.
            HashSet<IApRadioDetails> countedRadios = new HashSet<IApRadioDetails>();
            foreach (IEssidDetails essidDetails in ItsActiveNetworkGroup.ChildEssids)
            {
                foreach (IBssidDetails bssidDetails in essidDetails.ChildBssids.Values)
                {
                    // Both number and band must match, because the same channel number can exist
                    // in more than one band.
                    if (bssidDetails.Channel.Number != channel || bssidDetails.Channel.Band != channelBand)
                    {
                        continue;
                    }

                    // When the BSSID has a known radio, the radio's airtime is used instead of the
                    // BSSID's. Two BSSIDs on the same radio and channel add that radio's
                    // airtime only once.
                    if (bssidDetails.ApRadioDetails != null)
                    {
                        if (countedRadios.Add(bssidDetails.ApRadioDetails))
                        {
                            airtimeOnChannel += bssidDetails.ApRadioDetails.AirtimeUtilization;
                        }
                    }
                    else
                    {
                        // Example: radio R at 30 carries two matching BSSIDs and a radio-less
                        // BSSID reports 10, giving 30 + 10 = 40.
                        airtimeOnChannel += bssidDetails.AirtimeUtilization;
                    }
                }
            }

            return airtimeOnChannel;
        }

        /// <summary>
        /// Flags channels where the channel utilization exceeds the airtime of the Active Network Group.
        /// </summary>
        private void RunNonNetworkAirtimeObservation(List<IBssidDetails> bssids, ChannelBand channelBand)
        {
            // Holds channels that already produced an observation; a channel whose check fails is
            // not added and is checked again for the next BSSID on it.
            HashSet<uint> analyzedChannels = new HashSet<uint>();

            foreach (IBssidDetails bssid in bssids)
            {
                uint channel = bssid.Channel.Number;
                if (analyzedChannels.Contains(channel))
                {
                    continue;
                }

                // Non-network airtime is the BSSID's channel utilization minus the group's own
                // airtime on that channel. Example: utilization 70 and group airtime 40 leave 30,
                // which is flagged only when it is strictly above Thresholds.HighAirtime.
                double networkAirtime = CalculateNetworkAirtimeOnChannel(channel, channelBand);
                if (!(bssid.ChannelUtilization - networkAirtime > Thresholds.HighAirtime))
                {
                    continue;
                }

                analyzedChannels.Add(channel);

                // The data holds the starred ESSID's name and the channel number as text.
                List<string> observationData = new List<string>
                {
                    ItsStarredNetwork.Ssid ?? string.Empty,
                    channel.ToString()
                };

                // Because the key is built only from band and type, just the first flagged channel
                // per band is stored; later calls return at the existing-key check.
                RunConfigurationObservation(ObservationType.HighNonNetworkAirtime, channelBand, bssid.MacAddress.ToString(), observationData);
            }
        }

        /// <summary>
        /// Flags the BSSID with the highest airtime when it exceeds the threshold.
        /// </summary>
        private void RunHighBssidAirtimeObservation(List<IBssidDetails> bssids, ChannelBand channelBand)
        {
            // Sorts the caller's list in place, highest airtime first; equal values compare as 0,
            // so their relative order is not fixed.
            bssids.Sort((first, second) =>
            {
                if (first.AirtimeUtilization == second.AirtimeUtilization)
                {
                    return 0;
                }

                return first.AirtimeUtilization > second.AirtimeUtilization ? -1 : 1;
            });

            // After the descending sort the first entry is the busiest; it is flagged when its
            // airtime is at least Thresholds.HighAirtime, an inclusive test unlike the strict one
            // in the non-network rule.
            IBssidDetails busiestBssid = bssids[0];
            if (!(busiestBssid.AirtimeUtilization >= Thresholds.HighAirtime))
            {
                return;
            }

            // The band label is "2.4" for TwoGhz and "5" for any other band.
            List<string> observationData = new List<string>
            {
                busiestBssid.Name ?? string.Empty,
                channelBand == ChannelBand.TwoGhz ? "2.4" : "5"
            };

            RunConfigurationObservation(ObservationType.HighBssidAirtime, channelBand, busiestBssid.MacAddress.ToString(), observationData);
        }

        /// <summary>
        /// Runs the performance observation for access point radios that carry most of the clients.
        /// </summary>
        private void RunApSteeringObservation(List<IBssidDetails> bssids, ChannelBand channelBand)
        {
            // Client counts are summed per radio, and the first BSSID seen for each radio is kept
            // to name the observation; BSSIDs without a radio are ignored.
            Dictionary<IApRadioDetails, int> clientsPerRadio = new Dictionary<IApRadioDetails, int>();
            Dictionary<IApRadioDetails, IBssidDetails> bssidPerRadio = new Dictionary<IApRadioDetails, IBssidDetails>();

            foreach (IBssidDetails bssid in bssids)
            {
                if (bssid.ApRadioDetails == null)
                {
                    continue;
                }

                if (!clientsPerRadio.ContainsKey(bssid.ApRadioDetails))
                {
                    clientsPerRadio[bssid.ApRadioDetails] = 0;
                    bssidPerRadio[bssid.ApRadioDetails] = bssid;
                }

                // Example: a radio whose BSSIDs report 4 and 5 clients sums to 9.
                clientsPerRadio[bssid.ApRadioDetails] = clientsPerRadio[bssid.ApRadioDetails] + bssid.ClientCount;
            }

            // A comparison needs at least two radios.
            if (clientsPerRadio.Count < 2)
            {
                return;
            }

            List<KeyValuePair<IApRadioDetails, int>> radioOrderedDesc = clientsPerRadio.OrderByDescending(x => x.Value).ToList();
            KeyValuePair<IApRadioDetails, int> first = radioOrderedDesc[0];
            KeyValuePair<IApRadioDetails, int> second = radioOrderedDesc[1];

            // The busiest radio needs more than five clients.
            if (first.Value <= 5)
            {
                return;
            }

            // It must also have at least Thresholds.ClientLoadRatio times the runner-up's count.
            // Example: 12 against 0 passes whatever the ratio, while 6 against 6 passes only when
            // the ratio is at most 1.
            if (!(first.Value >= second.Value * Thresholds.ClientLoadRatio))
            {
                return;
            }

            IBssidDetails busiestBssid = bssidPerRadio[first.Key];

            List<string> observationData = new List<string>
            {
                busiestBssid.Name ?? string.Empty,
                channelBand == ChannelBand.TwoGhz ? "2.4" : "5"
            };

            RunPerformanceObservation(ObservationType.ApSteeringRecommended, channelBand, busiestBssid.MacAddress.ToString(), observationData);
        }

        /// <summary>
        /// Computes whether any BSSID reports QBSS stations and records the result.
        /// </summary>
        private void ComputeQbssSupport(List<IBssidDetails> bssids)
        {
            // Only the largest QbssStationCount matters; starting at 0 means zero or negative
            // counts leave it at 0.
            int maxQbssClients = 0;
            foreach (IBssidDetails bssidDetails in bssids)
            {
                if (bssidDetails.QbssStationCount > maxQbssClients)
                {
                    maxQbssClients = bssidDetails.QbssStationCount;
                }
            }

            _itsIsQbssSupported = true;
            _itsHasQbssFlag = maxQbssClients > 0;

            // The state event carries the maximum only when it is above zero and otherwise reports
            // has_qbss as false; with no imported logger the method ends once the flags are set.
            if (maxQbssClients > 0)
            {
                if (_unilyticsLogger == null)
                {
                    return;
                }

                _unilyticsLogger.Value.RecordStateEvent("qbss_info", new Dictionary<string, string>
                {
                    ["has_qbss"] = "true",
                    ["max_qbss_clients"] = maxQbssClients.ToString()
                }, null);
            }
            else
            {
                if (_unilyticsLogger == null)
                {
                    return;
                }

                _unilyticsLogger.Value.RecordStateEvent("qbss_info", new Dictionary<string, string>
                {
                    ["has_qbss"] = "false"
                }, null);
            }
        }

        /// <summary>
        /// Runs performance observation for clients with high airtime.
        /// </summary>
        private void RunClientAirtimeObservation()
        {
            // Needs at least three 2.4 GHz BSSIDs; with fewer, no client airtime observation is
            // made.
            if (ItsTotal24GhzBssids < 3)
            {
                return;
            }

            // ToList snapshots the deduplicated clients before looping. Only the first qualifying
            // client that is allowed is stored, since all of them share the NotChannelSpecific
            // key.
            foreach (IClientDetails client in GetAllUniqueClientsFromEssidInActiveNetworkGroup().ToList())
            {
                if (client.AirtimeUtilization >= Thresholds.HighClientAirtime)
                {
                    RunPerformanceObservation(ObservationType.HighClientAirtime, ChannelBand.NotChannelSpecific, client.MacAddress.ToString(), client.Name ?? string.Empty);
                }
            }
        }

        /// <summary>
        /// Runs configuration observation on the security type of the first BSSID.
        /// </summary>
        private void RunSecurityObservation(List<IBssidDetails> bssids)
        {
            // Only the first BSSID is examined; an empty list gives no observation.
            IBssidDetails bssid = bssids.FirstOrDefault();
            if (bssid == null)
            {
                return;
            }

            AuthenticationTypes authenticationTypes = bssid.SecurityInfo.AuthenticationTypes;
            string primaryMac = bssid.MacAddress.ToString();

            // Open is tested first as a flag, so a BSSID whose flags include Open is reported as
            // open even if other types are set; WEP comes next and is also tested as a flag.
            if ((authenticationTypes & AuthenticationTypes.Open) > 0)
            {
                RunConfigurationObservation(ObservationType.OpenNetwork, ChannelBand.NotChannelSpecific, primaryMac);
                return;
            }

            if ((authenticationTypes & AuthenticationTypes.Wep) > 0)
            {
                RunConfigurationObservation(ObservationType.Wep, ChannelBand.NotChannelSpecific, primaryMac);
                return;
            }

            // The WPA cases compare the whole value, so they match only these exact combinations;
            // any other value gives no observation.
            if (authenticationTypes == AuthenticationTypes.WpaPersonal || authenticationTypes == AuthenticationTypes.WpaEnterprise)
            {
                RunConfigurationObservation(ObservationType.Wpa, ChannelBand.NotChannelSpecific, primaryMac);
                return;
            }

            // Mixed WPA/WPA2 is reported with the same Wpa type as plain WPA.
            if (authenticationTypes == AuthenticationTypes.WpaWpa2Personal || authenticationTypes == AuthenticationTypes.WpaWpa2Enterprise)
            {
                RunConfigurationObservation(ObservationType.Wpa, ChannelBand.NotChannelSpecific, primaryMac);
            }
        }

        /// <summary>
        /// Runs configuration observation on 2.4 GHz BSSIDs that are not on channel 1, 6 or 11.
        /// </summary>
        private void RunNonStandardChannelObservation(List<IBssidDetails> bssids)
        {
            foreach (IBssidDetails bssid in bssids)
            {
                uint channel = bssid.Channel.Number;
                // Only channel numbers 1, 6 and 11 count as standard; every other number is
                // flagged.
                bool isStandardChannel = channel == 1 || channel == 6 || channel == 11;

                if (isStandardChannel)
                {
                    continue;
                }

                // The channel number is the observation data; the first BSSID that passes
                // IsObservationAllowed fills the TwoGhz key, and later ones return early.
                RunConfigurationObservation(ObservationType.NonStandardChannel, ChannelBand.TwoGhz, bssid.MacAddress.ToString(), channel.ToString());
            }
        }

        /// <summary>
        /// Runs configuration observation for the first 2.4 GHz BSSID that has strong networks on overlapping channels.
        /// </summary>
        private void RunOverlappingChannelObservation(List<IBssidDetails> bssids)
        {
            // Stops at the first BSSID with overlapping neighbors, even when its observation is
            // not stored; BSSIDs on channels other than 1, 6 or 11 never match, because
            // HasOverlappingNeighbors returns false for them.
            foreach (IBssidDetails bssid in bssids)
            {
                if (!HasOverlappingNeighbors(bssid.Channel.Number))
                {
                    continue;
                }

                RunConfigurationObservation(ObservationType.OverlappingChannel, ChannelBand.TwoGhz, bssid.MacAddress.ToString(), bssid.Name ?? string.Empty);
                return;
            }
        }

        /// <summary>
        /// Computes whether strong foreign networks are heard on channels overlapping channel 1, 6 or 11.
        /// </summary>
        private bool HasOverlappingNeighbors(uint channel)
        {
            // Channel 1 checks neighbors on 2 to 4, channel 11 on 8 to 10, and channel 6 on both 3
            // to 5 and 7 to 9.
            if (channel == 1)
            {
                return HasStrongNeighborOnChannels(2, 4);
            }

            if (channel == 11)
            {
                return HasStrongNeighborOnChannels(8, 10);
            }

            if (channel == 6)
            {
                return HasStrongNeighborOnChannels(3, 5) || HasStrongNeighborOnChannels(7, 9);
            }

            return false;
        }

        /// <summary>
        /// Computes whether a strong 2.4 GHz BSSID outside the Active Network Group is heard on any channel of the range.
        /// </summary>
        private bool HasStrongNeighborOnChannels(uint firstChannel, uint lastChannel)
        {
            // Walks the inclusive range one channel at a time and returns at the first channel
            // with a match.
            for (uint channel = firstChannel; channel <= lastChannel; channel++)
            {
                // A neighbor is any scanned 2.4 GHz BSSID on that channel whose signal is above
                // Thresholds.NeighborSignal and which is not a BSSID of the active group, matched
                // by MAC.
                bool hasNeighbor = _wifiCollections.Bssids.Values.Any(bssid =>
                    bssid.Channel.Number == channel &&
                    bssid.Channel.Band == ChannelBand.TwoGhz &&
                    bssid.Signal > Thresholds.NeighborSignal &&
                    !IsBssidInActiveNetworkGroup(bssid));

                if (hasNeighbor)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Recommends the best of the 2.4 GHz channels 1, 6 and 11 for small networks.
        /// </summary>
        private void RunTwoGhzChannelRecommendation(List<IBssidDetails> bssids)
        {
            // Runs only for fewer than three BSSIDs; larger lists are left alone.
            if (bssids.Count >= 3)
            {
                return;
            }

            ConcurrentDictionary<Channel, IChannelDetails> channels = _wifiCollections.Channels;

            // GetChannel may return null, and channels missing from the scanned channel map are
            // skipped, so the candidate list holds zero to three entries in the order 1, 6, 11.
            Channel channelOne = Channel.GetChannel(1, ChannelBand.TwoGhz);
            Channel channelSix = Channel.GetChannel(6, ChannelBand.TwoGhz);
            Channel channelEleven = Channel.GetChannel(11, ChannelBand.TwoGhz);
            List<IChannelDetails> nonOverlappingChannels = new List<IChannelDetails>();

            if (channelOne != null && channels.ContainsKey(channelOne))
            {
                nonOverlappingChannels.Add(channels[channelOne]);
            }

            if (channelSix != null && channels.ContainsKey(channelSix))
            {
                nonOverlappingChannels.Add(channels[channelSix]);
            }

            if (channelEleven != null && channels.ContainsKey(channelEleven))
            {
                nonOverlappingChannels.Add(channels[channelEleven]);
            }

            // Nothing is recommended when none of the three channels was scanned.
            if (nonOverlappingChannels.Count == 0)
            {
                return;
            }

            // If any candidate has zero utilization, the neighbor-count path below is used, and it
            // stores configuration observations instead of performance ones.
            bool allChannelsHaveUtilization = true;
            foreach (IChannelDetails channelDetails in nonOverlappingChannels)
            {
                if (channelDetails.Utilization == 0)
                {
                    allChannelsHaveUtilization = false;
                }
            }

            if (allChannelsHaveUtilization)
            {
                // The first entry after sorting with ChannelDetailsAirtimeComparer is taken as the
                // least used channel.
                nonOverlappingChannels.Sort(new ChannelDetailsAirtimeComparer());
                IChannelDetails leastUsedChannel = nonOverlappingChannels[0];
                List<IBssidDetails> bssidsOnLeastUsedChannel = bssids.Where(b => b.Channel.Number == leastUsedChannel.Number).ToList();

                // If the chosen channel itself has strong overlapping neighbors, both
                // utilization-based suggestions are withdrawn instead of recommending it.
                if (HasOverlappingNeighbors(leastUsedChannel.Number))
                {
                    RemovePerformanceObservation(ObservationType.ChannelChangeByUtilization, ChannelBand.TwoGhz);
                    RemovePerformanceObservation(ObservationType.BestChannelByUtilization, ChannelBand.TwoGhz);
                    return;
                }

                // When some of the network's BSSIDs already sit on that channel, it is reported as
                // the best channel under the first BSSID's MAC, and any change suggestion is
                // dropped.
                if (bssidsOnLeastUsedChannel.Count > 0)
                {
                    RunPerformanceObservation(ObservationType.BestChannelByUtilization, ChannelBand.TwoGhz, bssids[0].MacAddress.ToString(), leastUsedChannel.Number.ToString());
                    RemovePerformanceObservation(ObservationType.ChannelChangeByUtilization, ChannelBand.TwoGhz);
                    return;
                }

                // Otherwise the first BSSID whose scanned channel has more utilization than the
                // least used one plus Thresholds.ChannelUtilizationMargin gets a change
                // suggestion. Example: with the least used channel at 20, a BSSID's channel at u
                // qualifies only when 20 plus the margin is below u.
                foreach (IBssidDetails bssid in bssids)
                {
                    Channel channel = Channel.GetChannel(bssid.Channel.Number, bssid.Channel.Band);
                    if (channel == null || !channels.ContainsKey(channel))
                    {
                        continue;
                    }

                    if (leastUsedChannel.Utilization + Thresholds.ChannelUtilizationMargin < channels[channel].Utilization)
                    {
                        List<string> observationData = new List<string>
                        {
                            leastUsedChannel.Number.ToString(),
                            bssid.Name ?? string.Empty
                        };

                        RemovePerformanceObservation(ObservationType.BestChannelByUtilization, ChannelBand.TwoGhz);
                        // This change suggestion is stored as a performance observation, like
                        // BestChannelByUtilization, so RemovePerformanceObservation clears it.
                        RunPerformanceObservation(ObservationType.ChannelChangeByUtilization, ChannelBand.TwoGhz, bssid.MacAddress.ToString(), observationData);
                        return;
                    }
                }

                // When no BSSID's channel exceeds the margin, any existing utilization
                // observations are left as they are.
                return;
            }

            // The start value 1 is always replaced, because the list is non-empty and
            // fewestNeighbors starts below zero.
            uint leastCrowdedChannel = 1;
            int fewestNeighbors = -1;
            foreach (IChannelDetails channelDetails in nonOverlappingChannels)
            {
                // Counts strong BSSIDs on the candidate's channel number whose parent ESSID is
                // outside the active group.
                List<IBssidDetails> neighbors = _wifiCollections.Bssids.Values.Where(bssid =>
                    bssid.Channel.Number == channelDetails.Number &&
                    bssid.Signal > Thresholds.NeighborSignal &&
                    !IsEssidInActiveNetworkGroup(bssid.ParentEssid)).ToList();

                // The strict less-than keeps the earlier candidate on ties. Example: neighbor
                // counts 2, 2 and 4 for channels 1, 6 and 11 select channel 1.
                if (fewestNeighbors < 0 || neighbors.Count < fewestNeighbors)
                {
                    fewestNeighbors = neighbors.Count;
                    leastCrowdedChannel = channelDetails.Number;
                }
            }

            // As on the utilization path, a least crowded channel with overlapping neighbors
            // withdraws both network-count suggestions.
            if (HasOverlappingNeighbors(leastCrowdedChannel))
            {
                RemoveConfigurationObservation(ObservationType.ChannelChangeByNetworkCount, ChannelBand.TwoGhz);
                RemoveConfigurationObservation(ObservationType.BestChannelByNetworkCount, ChannelBand.TwoGhz);
                return;
            }

            // When the network already uses the least crowded channel, that channel is reported as
            // best and the change suggestion is dropped.
            if (bssids.Where(b => b.Channel.Number == leastCrowdedChannel).ToList().Count > 0)
            {
                RunConfigurationObservation(ObservationType.BestChannelByNetworkCount, ChannelBand.TwoGhz, bssids[0].MacAddress.ToString(), leastCrowdedChannel.ToString());
                RemoveConfigurationObservation(ObservationType.ChannelChangeByNetworkCount, ChannelBand.TwoGhz);
                return;
            }

            // Otherwise the best-channel note is dropped and a move to the least crowded channel
            // is suggested under the first BSSID's MAC.
            RemoveConfigurationObservation(ObservationType.BestChannelByNetworkCount, ChannelBand.TwoGhz);
            RunConfigurationObservation(ObservationType.ChannelChangeByNetworkCount, ChannelBand.TwoGhz, bssids[0].MacAddress.ToString(), leastCrowdedChannel.ToString());
        }

        /// <summary>
        /// Sorts the BSSIDs into the in-range lists of their band.
        /// </summary>
        private void UpdateInRangeBssids(List<IBssidDetails> bssids)
        {
            // Each BSSID goes to the list of its own band; bands other than TwoGhz, FiveGhz and
            // SixGhz are ignored.
            foreach (IBssidDetails bssid in bssids)
            {
                ChannelBand channelBand = bssid.Channel.Band;

                if (channelBand == ChannelBand.TwoGhz)
                {
                    UpdateInRangeList(ItsInRange24GhzBssids, bssid);
                }
                else if (channelBand == ChannelBand.SixGhz)
                {
                    UpdateInRangeList(ItsInRange6GhzBssids, bssid);
                }
                else if (channelBand == ChannelBand.FiveGhz)
                {
                    UpdateInRangeList(ItsInRange5GhzBssids, bssid);
                }
            }
        }

        /// <summary>
        /// Runs configuration observation for BSSIDs of the same ESSID with different PHY types or channel widths.
        /// </summary>
        private void RunInconsistentBssidConfigurationObservation(List<IBssidDetails> bssids, ChannelBand channelBand)
        {
            // Fewer than two BSSIDs cannot disagree.
            if (bssids.Count < 2)
            {
                return;
            }

            // BSSIDs without a parent ESSID are left out, and groups are formed by the parent
            // ESSID object.
            var groupedBssids = bssids.Where(d => d.ParentEssid != null).GroupBy(d => d.ParentEssid).ToList();

            foreach (var group in groupedBssids)
            {
                List<IBssidDetails> bssidsPerGroup = group.ToList();
                if (bssidsPerGroup.Count < 2)
                {
                    continue;
                }

                // Each BSSID is compared with the first one of its group; the first is skipped by
                // MAC value.
                IBssidDetails firstBssidInGroup = bssidsPerGroup[0];
                foreach (IBssidDetails bssid in bssidsPerGroup)
                {
                    if (bssid.MacAddress.Value == firstBssidInGroup.MacAddress.Value)
                    {
                        continue;
                    }

                    // When both PHY and width differ, the PHY message is tried first and, once
                    // stored, fills the key, so the width call then returns at the existing-key
                    // check.
                    if (bssid.Phy.Name != firstBssidInGroup.Phy.Name)
                    {
                        string observationText = "PHY Types: " + bssid.Phy.Name + " and " + firstBssidInGroup.Phy.Name;
                        RunConfigurationObservation(ObservationType.InconsistentBssidConfiguration, channelBand, bssid.MacAddress.ToString(), observationText);
                    }

                    if (bssid.ItsChannelInfo.ItsChannelWidth != firstBssidInGroup.ItsChannelInfo.ItsChannelWidth)
                    {
                        RunConfigurationObservation(ObservationType.InconsistentBssidConfiguration, channelBand, bssid.MacAddress.ToString(), "Channel Width");
                    }
                }
            }
        }

        /// <summary>
        /// Runs configuration observation for the strongest nearby printer network.
        /// </summary>
        private bool RunPrinterNetworkObservation()
        {
            // Searches every ESSID in the scanned collection, not only the active group.
            List<IEssidDetails> printerEssids = _wifiCollections.Essids.Values.Where(IsStrongPrinterNetwork).ToList();
            if (printerEssids.Count == 0)
            {
                return false;
            }

            // Keeps the ESSID with the highest signal; on equal signals the earlier one stays,
            // because the test is a strict greater-than.
            IEssidDetails strongestEssid = null;
            foreach (IEssidDetails essidDetails in printerEssids)
            {
                if (strongestEssid != null && !(essidDetails.Signal > strongestEssid.Signal))
                {
                    continue;
                }

                strongestEssid = essidDetails;
            }

            // The observation uses the first BSSID of that ESSID for its MAC and SSID; the true
            // result tells the caller that a printer network was found, even when the observation
            // was not stored.
            IBssidDetails bssid = strongestEssid.ChildBssids.Values.FirstOrDefault();
            RunConfigurationObservation(ObservationType.PrinterNetwork, ChannelBand.TwoGhz, bssid.MacAddress.ToString(), bssid.Ssid);

            return true;
        }

        /// <summary>
        /// Computes whether the ESSID is an in-range printer network.
        /// </summary>
        private static bool IsStrongPrinterNetwork(IEssidDetails essidDetails)
        {
            // Requires one fixed substring, a signal of at least Thresholds.InRangeSignal and one
            // of three further substrings; string.Contains compares ordinally, so the matches are
            // case sensitive.
            if (!essidDetails.Ssid.Contains("HP"))
            {
                return false;
            }

            int? signal = essidDetails.Signal;
            // A missing signal fails the test.
            if (!(signal.HasValue && signal.Value >= Thresholds.InRangeSignal))
            {
                return false;
            }

            return essidDetails.Ssid.Contains("DIRECT") || essidDetails.Ssid.Contains("jet") || essidDetails.Ssid.Contains("Print");
        }

        /// <summary>
        /// Computes whether any BSSID uses a channel wider than 20 MHz.
        /// </summary>
        private bool HasWideChannelBssids(List<IBssidDetails> bssids)
        {
            foreach (IBssidDetails bssid in bssids)
            {
                // Relies on the ChannelWidth enum order: any value greater than Twenty counts as
                // wide.
                if (bssid.ItsChannelInfo.ItsChannelWidth > ChannelWidth.Twenty)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Computes whether any BSSID has clients.
        /// </summary>
        private bool HasBssidsWithClients(List<IBssidDetails> bssids)
        {
            foreach (IBssidDetails bssid in bssids)
            {
                if (bssid.ClientCount > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Computes whether all BSSIDs of each ESSID use the same security.
        /// </summary>
        private bool IsSecurityConsistentAcrossEssids(List<IBssidDetails> bssids)
        {
            // Zero or one BSSID is treated as consistent.
            if (bssids.Count <= 1)
            {
                return true;
            }

            var groupedBssids = bssids.Where(d => d.ParentEssid != null).GroupBy(d => d.ParentEssid).ToList();

            foreach (var group in groupedBssids)
            {
                List<IBssidDetails> bssidsPerGroup = group.ToList();
                if (bssidsPerGroup.Count <= 1)
                {
                    continue;
                }

                // Compares both authentication and encryption types with the group's first BSSID;
                // a single mismatch in any ESSID makes the result false, and BSSIDs without a
                // parent ESSID are not checked.
                SecurityInfo firstSecurityInfo = bssidsPerGroup[0].SecurityInfo;
                foreach (IBssidDetails bssid in bssidsPerGroup)
                {
                    if (bssid.SecurityInfo.AuthenticationTypes != firstSecurityInfo.AuthenticationTypes)
                    {
                        return false;
                    }

                    if (bssid.SecurityInfo.EncryptionTypes != firstSecurityInfo.EncryptionTypes)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Adds a configuration observation unless it exists or is not allowed.
        /// </summary>
        private void RunConfigurationObservation(ObservationType observationType, ChannelBand channelBand, string primaryMac, string observationData = null)
        {
            // The existing-key check comes before IsObservationAllowed, so an observation already
            // stored for this band and type stays unchanged even when the new data differs.
            string observationKey = GetObservationKey(observationType, channelBand);

            if (_itsConfigurationObservations.ContainsKey(observationKey))
            {
                return;
            }

            if (!_observationOperationService.IsObservationAllowed(observationType, channelBand, primaryMac))
            {
                return;
            }

            // The data here is one string, or null when the caller passes none.
            Observation configurationObservation = new Observation(observationType, channelBand, observationData, primaryMac);
            SaveObservation(observationKey, configurationObservation, false);
        }

        /// <summary>
        /// Adds a configuration observation unless it exists or is not allowed.
        /// </summary>
        private void RunConfigurationObservation(ObservationType observationType, ChannelBand channelBand, string primaryMac, List<string> observationData)
        {
            // Same flow as the string overload, with the data given as a list of strings.
            string observationKey = GetObservationKey(observationType, channelBand);

            if (_itsConfigurationObservations.ContainsKey(observationKey))
            {
                return;
            }

            if (!_observationOperationService.IsObservationAllowed(observationType, channelBand, primaryMac))
            {
                return;
            }

            Observation configurationObservation = new Observation(observationType, channelBand, observationData, primaryMac);
            SaveObservation(observationKey, configurationObservation, false);
        }

        /// <summary>
        /// Removes a configuration observation and publishes the observation count.
        /// </summary>
        private void RemoveConfigurationObservation(ObservationType observationType, ChannelBand channelBand)
        {
            // Removing a key that is not present does nothing and publishes nothing.
            string observationKey = GetObservationKey(observationType, channelBand);

            if (!_itsConfigurationObservations.ContainsKey(observationKey))
            {
                return;
            }

            Observation observation = null;
            _itsConfigurationObservations.TryRemove(observationKey, out observation);
            // Publishes the combined count of both dictionaries after the removal.
            _eventAggregator.GetEvent<NetworkObservationCountChangedEvent>().Publish(_itsConfigurationObservations.Count + _itsPerformanceObservations.Count);
        }

        /// <summary>
        /// Adds a performance observation unless it exists or is not allowed.
        /// </summary>
        private void RunPerformanceObservation(ObservationType observationType, ChannelBand channelBand, string primaryMac, string observationData = null)
        {
            // Same rules as for configuration observations, but it checks and stores in the
            // performance dictionary, so the same band and type may exist in both dictionaries at
            // once.
            string observationKey = GetObservationKey(observationType, channelBand);

            if (_itsPerformanceObservations.ContainsKey(observationKey))
            {
                return;
            }

            if (!_observationOperationService.IsObservationAllowed(observationType, channelBand, primaryMac))
            {
                return;
            }

            Observation performanceObservation = new Observation(observationType, channelBand, observationData, primaryMac);
            SaveObservation(observationKey, performanceObservation, true);
        }

        /// <summary>
        /// Adds a performance observation unless it exists or is not allowed.
        /// </summary>
        private void RunPerformanceObservation(ObservationType observationType, ChannelBand channelBand, string primaryMac, List<string> observationData)
        {
            // List-data variant of the performance overload above.
            string observationKey = GetObservationKey(observationType, channelBand);

            if (_itsPerformanceObservations.ContainsKey(observationKey))
            {
                return;
            }

            if (!_observationOperationService.IsObservationAllowed(observationType, channelBand, primaryMac))
            {
                return;
            }

            Observation performanceObservation = new Observation(observationType, channelBand, observationData, primaryMac);
            SaveObservation(observationKey, performanceObservation, true);
        }

        /// <summary>
        /// Removes a performance observation and publishes the observation count.
        /// </summary>
        private void RemovePerformanceObservation(ObservationType observationType, ChannelBand channelBand)
        {
            // As with configuration observations, a missing key returns without publishing.
            string observationKey = GetObservationKey(observationType, channelBand);

            if (!_itsPerformanceObservations.ContainsKey(observationKey))
            {
                return;
            }

            Observation observation = null;
            _itsPerformanceObservations.TryRemove(observationKey, out observation);
            _eventAggregator.GetEvent<NetworkObservationCountChangedEvent>().Publish(_itsConfigurationObservations.Count + _itsPerformanceObservations.Count);
        }

        /// <summary>
        /// Stores the observation, publishes the observation count and records it.
        /// </summary>
        private void SaveObservation(string observationKey, Observation observation, bool isPerformanceObservation = false)
        {
            // The flag selects the target dictionary; the indexer overwrites any entry with this
            // key, although callers check for one first.
            if (isPerformanceObservation)
            {
                _itsPerformanceObservations[observationKey] = observation;
            }
            else
            {
                _itsConfigurationObservations[observationKey] = observation;
            }

            // Example: 2 configuration and 1 performance observation publish 3.
            _eventAggregator.GetEvent<NetworkObservationCountChangedEvent>().Publish(_itsConfigurationObservations.Count + _itsPerformanceObservations.Count);

            if (_unilyticsLogger == null)
            {
                return;
            }

            // Records only the observation's type name.
            _unilyticsLogger.Value.RecordStateEvent("observation", new Dictionary<string, string>
            {
                ["observation_type"] = observation.TypeName
            }, null);
        }

        /// <summary>
        /// Clears the in-range BSSIDs and all observations.
        /// </summary>
        private void ResetActiveNetworkGroup()
        {
            // Clears in place, so the lists and dictionaries handed out through the properties
            // remain the same objects.
            ItsInRange24GhzBssids.Clear();
            ItsInRange5GhzBssids.Clear();
            ItsInRange6GhzBssids.Clear();
            _itsConfigurationObservations.Clear();
            _itsPerformanceObservations.Clear();
            _itsStarredNetworkTaxonomySignature5Ghz = string.Empty;
            // Publishes 0 directly, because both dictionaries were just emptied.
            _eventAggregator.GetEvent<NetworkObservationCountChangedEvent>().Publish(0);
        }

        /// <summary>
        /// Captures the total Observations Count.
        /// </summary>
        /// <returns>Dictionary containing Observation Count</returns>
        public Dictionary<string, string> CollectAppCloseData()
        {
            // Returns null rather than an empty dictionary when no network is starred.
            if (ItsStarredNetwork == null)
            {
                return null;
            }

            // Counts configuration observations only; performance observations are not included.
            Dictionary<string, string> metaData = new Dictionary<string, string>
            {
                ["observations_count"] = ItsConfigurationObservations.Count.ToString()
            };

            if (!string.IsNullOrEmpty(_itsStarredNetworkTaxonomySignature5Ghz))
            {
                metaData["starred_taxonomy_signature_5_ghz"] = _itsStarredNetworkTaxonomySignature5Ghz;
            }

            return metaData;
        }

        /// <summary>
        /// Gets the Observation Key
        /// </summary>
        /// <param name="observationType">Type of Observation.</param>
        /// <param name="channelBand">Channel Band</param>
        internal string GetObservationKey(ObservationType observationType, ChannelBand channelBand)
        {
            // Example: ChannelBand.TwoGhz with ObservationType.NonStandardChannel gives
            // "TwoGhz-NonStandardChannel"; observations made with NotChannelSpecific share one key
            // per type.
            return string.Format("{0}-{1}", channelBand, observationType);
        }

        #endregion Private Methods

        #region Interface Methods/Properties

        /// <summary>
        /// Stores the Dismissed Observation and removes it from the current observations.
        /// </summary>
        /// <param name="observation">Observation to be stored.</param>
        public void AddToDismissedObservations(Observation observation)
        {
            if (observation == null)
            {
                return;
            }

            // The operation service records the dismissal before the local copy is removed.
            _observationOperationService.DismissObservation(observation);

            // Both removals run because the observation does not say which dictionary holds it;
            // the one without the key returns without publishing.
            RemoveConfigurationObservation(observation.ObservationType, observation.ChannelBand);
            RemovePerformanceObservation(observation.ObservationType, observation.ChannelBand);
        }

        /// <summary>
        /// Stores the Deleted Observation and removes it from the current observations.
        /// </summary>
        /// <param name="observation">Observation to be stored.</param>
        public void AddToDeletedObservations(Observation observation)
        {
            if (observation == null)
            {
                return;
            }

            // Same order as for dismissals: the deletion is recorded first, then both dictionaries
            // are tried.
            _observationOperationService.DeleteObservation(observation);

            RemoveConfigurationObservation(observation.ObservationType, observation.ChannelBand);
            RemovePerformanceObservation(observation.ObservationType, observation.ChannelBand);
        }

        /// <summary>
        /// Runs performance observation for clients with a high retry rate.
        /// </summary>
        private void RunClientRetryRateObservation()
        {
            foreach (IClientDetails client in GetAllUniqueClientsFromEssidInActiveNetworkGroup().ToList())
            {
                // Only rates strictly above Thresholds.HighClientRetryRate qualify; as with
                // airtime, the first stored client fills the shared key.
                if (!(client.RetryRate > Thresholds.HighClientRetryRate))
                {
                    continue;
                }

                RunPerformanceObservation(ObservationType.HighClientRetryRate, ChannelBand.NotChannelSpecific, client.MacAddress.ToString(), client.Name ?? string.Empty);
            }
        }

        /// <summary>
        /// Adds the BSSID to the list when its signal is in range and removes it otherwise.
        /// </summary>
        internal static void UpdateInRangeList(List<IBssidDetails> bssids, IBssidDetails bssid)
        {
            // Example: a BSSID exactly at the threshold is in range and added once; when its
            // signal later drops below it or is missing, it is removed.
            int? signal = bssid.Signal;
            bool isInRange = signal.HasValue && signal.Value >= Thresholds.InRangeSignal;

            if (isInRange)
            {
                // The Contains check keeps the list free of repeated entries across scans.
                if (!bssids.Contains(bssid))
                {
                    bssids.Add(bssid);
                }

                return;
            }

            if (bssids.Contains(bssid))
            {
                bssids.Remove(bssid);
            }
        }

        #endregion Interface Methods/Properties
    }
}
