/*
 * Keeps the in-memory model of a WiFi scan: BSSIDs, clients and network groups keyed by 64-bit MAC
 * values or GUIDs, ESSIDs keyed by name, per-channel details, and a list of access-point radios.
 * AddBssid is the main entry point. It fills in the vendor, attaches the BSSID to an ESSID (giving
 * nameless ones a placeholder name and parking them in _hiddenBssids), then puts it in a network
 * group. Groups come from breadth-first searches over "connected" BSSIDs, which share a station
 * radio or have adjacent or virtual-variant MACs, and groups that a new BSSID links together are
 * merged. AttachHiddenSsidsToKnownSsids later renames parked BSSIDs after a named neighbour and
 * re-attaches them with switching allowed. Connection state follows two aggregator events, a clear
 * request empties everything and rebuilds the channel table, and changes are announced through the
 * event aggregator.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Core.Models
{
    // Exported as IWiFiCollections by WiFiCollectionsService, which derives from it over the same collections.
    public partial class WiFiCollections : IWiFiCollections
    {
        public const int QUEUE_FLUSH_DELAY_MSEC = 100;
        /// <summary>
        /// Placeholder names for nameless BSSIDs are this prefix, a space and the MAC (set in
        /// AttachBssidToEssid); renamed hidden BSSIDs use the same wording as a literal, so both
        /// forms begin with the same text.
        /// </summary>
        public const string HIDDEN_SSID_NAME_PREFIX = "[HIDDEN] on";

        private readonly IEventAggregator _eventAggregator;

        private readonly IVendorGenerator _vendorGenerator;

        /// <summary>
        /// BSSIDs that arrived with an empty ESSID name, keyed by MAC value. AttachBssidToEssid
        /// adds to it, AttachHiddenSsidsToKnownSsids removes the ones it renames, and a clear
        /// request empties it.
        /// </summary>
        private ConcurrentDictionary<ulong, IBssidDetails> _hiddenBssids;

        /// <summary>
        /// Guards only ItsRadioCollection, which is a plain List. It is protected so a derived
        /// class can take the same lock.
        /// </summary>
        protected readonly object _radioCollectionLock;

        public ConcurrentDictionary<ulong, IClientDetails> ItsClientCollection { get; private set; }

        public ConcurrentDictionary<ulong, IBssidDetails> ItsBssidCollection { get; private set; }

        public ConcurrentDictionary<string, IEssidDetails> ItsEssidCollection { get; private set; }

        public ConcurrentDictionary<Channel, IChannelDetails> ItsChannelCollection { get; private set; }

        /// <summary>
        /// Not a concurrent collection: this class reads and writes it only while holding
        /// _radioCollectionLock, but the getter hands out the list itself.
        /// </summary>
        public List<IApRadioDetails> ItsRadioCollection { get; private set; }

        public ConcurrentDictionary<Guid, NetworkGroup> ItsNetworkGroupCollection { get; private set; }

        /// <summary>
        /// Evaluated again on each enumeration, so it follows the current starred flags rather than
        /// a snapshot.
        /// </summary>
        public IEnumerable<NetworkGroup> ItsStarredNetworkGroups => ItsNetworkGroupCollection.Values.Where(group => group.IsStarred());

        /// <summary>
        /// Can hold a MAC whose BSSID has not been seen yet; AttachBssidToEssid applies the
        /// connection once that BSSID gets its ESSID.
        /// </summary>
        public IMacAddress ItsConnectedMacAddress { get; private set; }

        [ImportingConstructor]
        public WiFiCollections(IEventAggregator eventAggregator, IVendorGenerator vendorGenerator)
        {
            // The collections are created before the event subscriptions, so a handler never runs
            // against null collections.
            _eventAggregator = eventAggregator;

            _vendorGenerator = vendorGenerator;

            _radioCollectionLock = new object();

            // Also starts loading the vendor table on the thread pool without waiting for it.
            InitializeCollections();

            ConfigureCollectionEventSubscriptions();
        }

        /// <summary>
        /// Gets the bssid at the given address.
        /// </summary>
        /// <param name="macAddress"></param>
        /// <returns></returns>
        public IBssidDetails GetBssid(IMacAddress macAddress)
        {
            IBssidDetails bssid;
            // A missing key leaves bssid at null, so callers get null for unknown addresses.
            ItsBssidCollection.TryGetValue(macAddress.Value, out bssid);
            return bssid;
        }

        /// <summary>
        /// Gets the client at the given address. If the client does not exist
        /// in our collection and addIfNotFound is set, it will be added.
        /// </summary>
        /// <param name="macAddress"></param>
        /// <param name="addIfNotFound"></param>
        /// <returns></returns>
        public IClientDetails GetClient(IMacAddress macAddress, bool addIfNotFound)
        {
            IClientDetails client;

            // An existing client is returned as is; only a miss with addIfNotFound set creates
            // one.
            ItsClientCollection.TryGetValue(macAddress.Value, out client);

            if (client != null)
                return client;

            if (!addIfNotFound) return client;

            // The vendor name is looked up once, when the client is first created.
            string manufacturer = _vendorGenerator.GetVendorNameFromMac(macAddress);

            client = new ClientDetails(macAddress, manufacturer);

            // Stored through the indexer, which overwrites rather than fails if the key appeared
            // in the meantime.
            ItsClientCollection[macAddress.Value] = client;

            // Published only for newly created clients, never for hits.
            _eventAggregator.GetEvent<ClientAddedEvent>().Publish(client);

            return client;
        }

        /// <summary>
        /// Gets the channel details for the given channel
        /// </summary>
        /// <param name="channel"></param>
        /// <returns></returns>
        public IChannelDetails GetChannel(Channel channel)
        {
            // A null channel returns null here, because ConcurrentDictionary rejects null keys
            // with an exception.
            if (channel == null)
                return null;

            IChannelDetails channelDetails;

            ItsChannelCollection.TryGetValue(channel, out channelDetails);

            return channelDetails;
        }

        /// <summary>
        /// Adds the given radio to the radio collection if it is not already there.
        /// </summary>
        /// <param name="radio"></param>
        public void AddRadio(IApRadioDetails radio)
        {
            lock (_radioCollectionLock)
            {
                // The Contains test under the lock keeps the list free of duplicates as judged by
                // the radio's equality.
                if (!ItsRadioCollection.Contains(radio))
                    ItsRadioCollection.Add(radio);
            }
        }

        /// <summary>
        /// Provides radios currently on a given channel.
        /// </summary>
        /// <param name="channel">Channel to search.</param>
        /// <returns>Collection of the radios on the specified channel.</returns>
        public List<IApRadioDetails> GetRadiosOnChannel(Channel channel)
        {
            if(channel == null)
                return new List<IApRadioDetails>();

            lock(_radioCollectionLock)
            {
                // Radios with no centermost channel info drop out through the null-conditional.
                // ToList returns a copy, so callers can enumerate it after the lock is released.
                return ItsRadioCollection.Where(x => x.ItsCentermostChannelInfo?.ItsChannel == channel).ToList();
            }
        }

        /// <summary>
        /// Adds the given BSSID to the collection, attaches it to its ESSID
        /// and places it in a network group.
        /// </summary>
        /// <param name="bssid"></param>
        public void AddBssid(IBssidDetails bssid)
        {
            IClientDetails removedClient;

            // TryAdd keeps an entry already stored under this MAC, but the steps below still act
            // on the object that was passed in.
            ItsBssidCollection.TryAdd(bssid.ItsMacAddress.Value, bssid);

            // The vendor is filled in only when empty, so a name already set is kept.
            if (String.IsNullOrEmpty(bssid.ItsVendorName))
            {
                bssid.ItsVendorName = _vendorGenerator.GetVendorNameFromMac(bssid.ItsMacAddress);
            }

            // Switching is off here, so a BSSID that already has an ESSID keeps it.
            if (bssid.ToDisplayString() != null)
            {
                AttachBssidToEssid(bssid, false, false);
            }

            // Runs after ESSID attachment because a new group needs an ESSID; if none can be found
            // the call returns null and the BSSID stays ungrouped for now.
            GetOrCreateNetworkGroup(bssid);

            // drop any client entry recorded under the BSSID's address
            if (ItsClientCollection.ContainsKey(bssid.ItsMacAddress.Value))
            {
                // The removed client is discarded; only the dictionary entry matters.
                ItsClientCollection.TryRemove(bssid.ItsMacAddress.Value, out removedClient);
            }

            // notify those doing a UI Update that another BSSID was added
            _eventAggregator.GetEvent<BssidAddedEvent>().Publish(bssid);
        }

        /// <summary>
        /// Returns the group already holding the BSSID, or merges every reachable group into one
        /// and adds the BSSID to it, or creates a new group seeded with an ESSID. Returns null when
        /// no ESSID is available from the BSSID or its connected ungrouped BSSIDs.
        /// </summary>
        public NetworkGroup GetOrCreateNetworkGroup(IBssidDetails bssid)
        {
            // Linear scan over every group's member list.
            foreach (var group in ItsNetworkGroupCollection.Values)
            {
                if(group.ItsBssidDetails.Contains(bssid))
                {
                    return group;
                }
            }

            // Groups holding any BSSID reachable from this one through chains of connections.
            var potentialNetworkGroups = GetPotentialNetworkGroups(bssid);

            if(potentialNetworkGroups.Count > 0)
            {
                // The BSSID is connected to existing groups, so they are merged into one of them,
                // preferring a starred group, and the BSSID is added to it.
                NetworkGroup starredNetwork = potentialNetworkGroups.FirstOrDefault(network => network.IsStarred()) ?? potentialNetworkGroups[0];
                // Example: reachable groups A (unstarred) and B (starred) give B as the target;
                // the BSSID joins B and A's members move into B.
                starredNetwork.ItsBssidDetails.Add(bssid);
                foreach(var group in potentialNetworkGroups)
                {
                    if(group != starredNetwork)
                    {
                        MergeNetworkGroups(starredNetwork, group);
                    }
                }

                // Pulls in ungrouped BSSIDs connected to the new one, so members it links to are
                // not left outside the merged group.
                AddConnectedBssidsToNetworkGroup(starredNetwork, bssid);
                // A starred target group passes its star to the new BSSID's ESSID, publishing the
                // change only when the ESSID was not starred already.
                if(starredNetwork.IsStarred())
                {
                    if (bssid.ItsEssidDetails != null && !bssid.ItsEssidDetails.IsStarred())
                    {
                        bssid.ItsEssidDetails.SetStarred(true);
                        _eventAggregator.GetEvent<StarredNetworkChangedEvent>().Publish(bssid.ItsEssidDetails);
                    }
                }

                return starredNetwork;
            }

            // No group is reachable, so the new group is built from the BSSID and its ungrouped
            // neighbours.
            var connectedBSSIDs = GetConnectedBssids(bssid);

            var essid = bssid.ItsEssidDetails;
            // With no ESSID of its own, the BSSID borrows the first one found among connected
            // BSSIDs, in dictionary enumeration order.
            if (essid == null)
            {
                foreach (var connectedBssid in connectedBSSIDs)
                {
                    if (connectedBssid.ItsEssidDetails != null)
                    {
                        essid = connectedBssid.ItsEssidDetails;
                        break;
                    }
                }
            }

            // Without any ESSID no group is made; a later grouping that reaches this BSSID can
            // still take it in.
            if (essid == null)
                return null;

            var networkGroup = new NetworkGroup(essid);
            // Each group is stored under its own GUID, so two groups for the same ESSID can exist
            // side by side.
            ItsNetworkGroupCollection[networkGroup.ItsGuid] = networkGroup;

            // Guards against adding the BSSID twice.
            if(!networkGroup.ItsBssidDetails.Contains(bssid))
            {
                networkGroup.ItsBssidDetails.Add(bssid);
            }

            foreach (var bssidDetail in connectedBSSIDs)
            {
                if (!networkGroup.ItsBssidDetails.Contains(bssidDetail))
                {
                    networkGroup.ItsBssidDetails.Add(bssidDetail);
                }
            }

            return networkGroup;
        }

        /// <summary>
        /// Finds the BSSIDs that are transitively connected to the given BSSID
        /// and are not yet part of any network group.
        /// </summary>
        private List<IBssidDetails> GetConnectedBssids(IBssidDetails bssid)
        {
            // Breadth-first search; detailsSet holds MAC values already seen, starting with the
            // BSSID's own. Each dequeued BSSID scans every BSSID and, for each connected one,
            // every group.
            var result = new List<IBssidDetails>();
            var detailsSet = new HashSet<ulong>();
            detailsSet.Add(bssid.ItsMacAddress.Value);

            var itemsToCheck = new Queue<IBssidDetails>();
            itemsToCheck.Enqueue(bssid);

            while (itemsToCheck.Count > 0)
            {
                var currentBssid = itemsToCheck.Dequeue();
                foreach (var otherBssid in ItsBssidCollection.Values)
                {
                    var otherMacAddress = otherBssid.ItsMacAddress.Value;

                    if (detailsSet.Contains(otherMacAddress))
                    {
                        continue;
                    }

                    if (AreConnected(currentBssid, otherBssid))
                    {
                        detailsSet.Add(otherMacAddress);
                        // A connected BSSID that is already grouped is marked as seen but neither
                        // returned nor enqueued, so the search does not pass through it. Example:
                        // in the chain A–B–C with B grouped, starting from A finds B but reaches C
                        // only if C is also connected to A.
                        bool isUngrouped = true;
                        foreach (var group in ItsNetworkGroupCollection.Values)
                        {
                            if (group.ItsBssidDetails.Contains(otherBssid))
                            {
                                isUngrouped = false;
                                break;
                            }
                        }

                        if(isUngrouped)
                        {
                            result.Add(otherBssid);
                            itemsToCheck.Enqueue(otherBssid);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Adds the BSSIDs that are transitively connected to the given BSSID
        /// and not yet part of any network group to the given group.
        /// </summary>
        private void AddConnectedBssidsToNetworkGroup(NetworkGroup group, IBssidDetails bssid)
        {
            // Same traversal as GetConnectedBssids, but each ungrouped find goes straight into the
            // given group instead of a result list.
            var bssids = new HashSet<ulong>();

            bssids.Add(bssid.ItsMacAddress.Value);

            var toSearch = new Queue<IBssidDetails>();
            toSearch.Enqueue(bssid);

            while (toSearch.Count > 0)
            {
                var toInspect = toSearch.Dequeue();

                foreach (var item in ItsBssidCollection.Values)
                {
                    var macAddress = item.ItsMacAddress.Value;
                    if (bssids.Contains(macAddress))
                        continue;

                    if (AreConnected(toInspect, item))
                    {
                        bssids.Add(macAddress);
                        bool isUngrouped = true;

                        foreach (var otherGroup in ItsNetworkGroupCollection.Values)
                        {
                            if (otherGroup.ItsBssidDetails.Contains(item))
                            {
                                isUngrouped = false;
                                break;
                            }
                        }

                        // Once added, the BSSID counts as grouped for every later check in this
                        // search.
                        if (isUngrouped)
                        {
                            group.ItsBssidDetails.Add(item);
                            toSearch.Enqueue(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Stars or unstars a given network group and publishes the result
        /// to the StarredNetworkGroupsChangedEvent. Makes sure that the
        /// new starred status is well defined.
        /// </summary>
        public void SetNetworkGroupStarred(NetworkGroup group, bool starred)
        {
            // A null group or an unchanged flag returns without publishing anything.
            if (group == null)
            {
                return;
            }
            if (group.IsStarred() == starred)
            {
                return;
            }

            // Sets the group's starred flag to the requested value.
            group.Tag(starred);

            if (starred) {
                // Starring passes the star to each member's ESSID; unstarring leaves those ESSIDs
                // starred. ToList takes a snapshot, so the loop still works if event handlers
                // change the member list.
                foreach (var bssid in group.ItsBssidDetails.ToList())
                {
                    if (bssid.ItsEssidDetails != null)
                    {
                        if (!bssid.ItsEssidDetails.IsStarred())
                        {
                            bssid.ItsEssidDetails.SetStarred(true);
                            _eventAggregator.GetEvent<StarredNetworkChangedEvent>().Publish(bssid.ItsEssidDetails);
                        }
                    }
                }
            }

            // Published for both starring and unstarring.
            _eventAggregator.GetEvent<StarredNetworkGroupsChangedEvent>().Publish(group);
        }

        /// <summary>
        /// Removes the BSSID from the network group holding it. A group left
        /// empty is removed from the collection.
        /// </summary>
        private void RemoveBssidFromNetworkGroups(IBssidDetails bssid)
        {
            NetworkGroup emptiedGroup = null;
            NetworkGroup removedGroup;

            // Stops at the first group holding the BSSID, so only one group loses it.
            foreach (var group in ItsNetworkGroupCollection.Values)
            {
                if (!group.ItsBssidDetails.Contains(bssid))
                {
                    continue;
                }

                group.ItsBssidDetails.Remove(bssid);
                if (group.ItsBssidDetails.Count() == 0)
                {
                    emptiedGroup = group;
                }
                break;
            }

            // A group that still has members stays in the collection, and no event is published.
            if (emptiedGroup == null)
            {
                return;
            }

            ItsNetworkGroupCollection.TryRemove(emptiedGroup.ItsGuid, out removedGroup);

            // Only removing a starred group is announced, so listeners can drop it from the
            // starred list.
            if (emptiedGroup.IsStarred())
            {
                _eventAggregator.GetEvent<StarredNetworkGroupsChangedEvent>().Publish(emptiedGroup);
            }
        }

        private void MergeNetworkGroups(NetworkGroup target, NetworkGroup source)
        {
            NetworkGroup removedGroup;

            // Null arguments or merging a group into itself do nothing.
            if (target == null || source == null || target == source)
            {
                return;
            }

            // Members are added to the target without a Contains check; ToList copies the source
            // list before the loop.
            foreach (var bssid in source.ItsBssidDetails.ToList())
            {
                target.ItsBssidDetails.Add(bssid);
            }

            // A starred source makes the target starred, so a star is never lost in a merge.
            if(source.IsStarred())
            {
                if(!target.IsStarred())
                {
                    target.Tag(true);
                }
            }

            // The source leaves the collection only after its members have been copied.
            ItsNetworkGroupCollection.TryRemove(source.ItsGuid, out removedGroup);

            // Because of the step above, this is true exactly when the target is now starred.
            if(source.IsStarred() || target.IsStarred())
            {
                _eventAggregator.GetEvent<StarredNetworkGroupsChangedEvent>().Publish(target);
            }
        }

        /// <summary>
        /// Find all Network Groups whose BSSIDs can be transitively connected to the current BSSID
        /// </summary>
        /// <param name="bssid"></param>
        /// <returns></returns>
        private List<NetworkGroup> GetPotentialNetworkGroups(IBssidDetails bssid)
        {
            // Groups are collected in a HashSet, so a group reached through several members is
            // returned once.
            var result = new HashSet<NetworkGroup>();

            var bssids = new HashSet<ulong>();

            var connectionLog = new List<string>();

            var toSearch = new Queue<IBssidDetails>();
            toSearch.Enqueue(bssid);

            while (toSearch.Count > 0)
            {
                var toInspect = toSearch.Dequeue();
                var toInspectMac = toInspect.ItsMacAddress.Value;

                // Unlike the other two searches, BSSIDs are marked visited when dequeued, so one
                // can be queued several times but is expanded only once.
                if (!bssids.Add(toInspectMac))
                    continue;

                foreach(var item in ItsBssidCollection.Values)
                {
                    var macAddress = item.ItsMacAddress.Value;
                    if (bssids.Contains(macAddress))
                        continue;

                    if(AreConnected(toInspect, item))
                    {
                        connectionLog.Add(String.Format("{0}({1})", item.ItsMacAddress, item.ItsEssidName ?? "?"));

                        // Every connected BSSID is enqueued whether grouped or not, so the search
                        // crosses grouped BSSIDs and can reach groups further away.
                        toSearch.Enqueue(item);
                        foreach(var group in ItsNetworkGroupCollection.Values)
                        {
                            if(group.ItsBssidDetails.Contains(item))
                            {
                                result.Add(group);
                                break;
                            }
                        }
                    }
                }
            }

            // The connection log is only written to debug output and has no effect on the result.
            System.Diagnostics.Debug.WriteLine("Found {0}", String.Join(", ", connectionLog));

            return result.ToList();
        }

        /// <summary>
        /// Two BSSIDs count as connected when they share a station radio, when current's radio
        /// lists other, or when MacAddressHelper finds their MACs adjacent or virtual variants. The
        /// radio tests need radios on both sides, and ContainsBssid is checked only on current's
        /// radio.
        /// </summary>
        private bool AreConnected (IBssidDetails current, IBssidDetails other)
        {
            if(current.ItsStationRadio != null && other.ItsStationRadio != null)
            {
                if(current.ItsStationRadio == other.ItsStationRadio)
                {
                    return true;
                }
                if(current.ItsStationRadio.ContainsBssid(other))
                {
                    return true;
                }
            }

            var currentMacAddress = current.ItsMacAddress.Value;
            var otherMacAddress = other.ItsMacAddress.Value;
            if(MacAddressHelper.AreAdjacent(currentMacAddress, otherMacAddress))
            {
                return true;
            }
            if(MacAddressHelper.AreVirtualVariants(currentMacAddress, otherMacAddress))
            {
                return true;
            }

            return false;
        }

        public void AttachHiddenSsidsToKnownSsids()
        {
            // Nothing is parked, so there is nothing to rename.
            if(_hiddenBssids.Count == 0)
            {
                return;
            }
            var attachedMacAddresses = new List<ulong>();

            // Iterates over a copy; renamed entries are removed only after the loop.
            foreach(var hiddenBssid in _hiddenBssids.Values.ToList())
            {
                string ssid = null;

                if (hiddenBssid.ItsStationRadio != null)
                {
                    // First choice: a named sibling BSSID on the same station radio, skipping the
                    // hidden BSSID itself.
                    foreach(var radioBssid in hiddenBssid.ItsStationRadio.ItsBssids.Values)
                    {
                        if (radioBssid == hiddenBssid) continue;

                        if(!String.IsNullOrEmpty(radioBssid.ToDisplayString()))
                        {
                            ssid = radioBssid.ToDisplayString();
                            break;
                        }
                    }
                }

                if(ssid == null)
                {
                    // Fallback: an adjacent BSSID on the same band and channel.
                    ssid = GetSsidFromConnections(hiddenBssid);
                }

                // Unresolved BSSIDs stay parked for a later call.
                if (ssid == null) continue;

                // Example: a sibling showing "Cafe" gives "[HIDDEN] on Cafe", which is shared by
                // all hidden BSSIDs that resolve to the same SSID.
                hiddenBssid.ItsEssidName = "[HIDDEN] on " + ssid;
                // Switching is allowed so the BSSID leaves its placeholder ESSID. Because the name
                // is no longer empty, the attach does not park it again.
                AttachBssidToEssid(hiddenBssid, true, true);
                attachedMacAddresses.Add(hiddenBssid.ItsMacAddress.Value);
            }

            foreach (var macAddress in attachedMacAddresses)
            {
                IBssidDetails removedBssid;
                _hiddenBssids.TryRemove(macAddress, out removedBssid);
            }
        }

        /// <summary>
        /// Searches for a known SSID on an adjacent BSSID on the same band and channel.
        /// </summary>
        private string GetSsidFromConnections(IBssidDetails bssidDetails)
        {
            // Returns the first match in dictionary order; BSSIDs without a display string are
            // skipped.
            foreach (var bssid in ItsBssidCollection.Values)
            {
                if (bssid == bssidDetails)
                {
                    continue;
                }

                if (String.IsNullOrEmpty(bssid.ToDisplayString()))
                {
                    continue;
                }

                // Adjacent MACs alone are not enough here: band and channel must also match.
                if (MacAddressHelper.AreAdjacent(bssidDetails.ItsMacAddress.Value, bssid.ItsMacAddress.Value)
                    && bssid.ItsChannelInfo.ItsBand == bssidDetails.ItsChannelInfo.ItsBand
                    && bssid.ItsChannelInfo.ItsChannel == bssidDetails.ItsChannelInfo.ItsChannel)
                {
                    return bssid.ToDisplayString();
                }
            }

            return null;
        }

        public void TrimTimeSegmentCollections(DateTime trimDateTime)
        {
            // Fire-and-forget: the method returns before trimming finishes, and any exception
            // stays inside the task.
            Task.Run(() =>
            {
                foreach (var bssid in ItsBssidCollection.Values)
                {
                    bssid.TrimTimeSegments(trimDateTime);
                }
            });
        }

        /// <summary>
        /// Attaches a Bssid to an Essid. If the Essid does not exist, it is created.
        /// </summary>
        /// <param name="bssid"></param>
        /// <param name="okayToSwitchEssids"></param>
        /// <param name="isHiddenEssid"></param>
        public void AttachBssidToEssid(IBssidDetails bssid, bool okayToSwitchEssids = false, bool isHiddenEssid = false)
        {
            // Without okayToSwitchEssids, an ESSID already assigned is never replaced.
            if(bssid.ItsEssidDetails != null && !okayToSwitchEssids)
            {
                // the bssid already has an ESSID, so we're all done!
                return;
            }

            // if the bssid's ssid is hidden, then give it a unique placeholder SSID that
            // doesn't collide with any potential network/station SSIDs (by adding mac addr)
            if (String.IsNullOrEmpty(bssid.ItsEssidName))
            {
                // A BSSID already parked as hidden returns here, so it is never parked twice.
                if (_hiddenBssids.ContainsKey(bssid.ItsMacAddress.Value))
                {
                    return;
                }

                _hiddenBssids.TryAdd(bssid.ItsMacAddress.Value, bssid);
                // Appending the MAC gives each hidden BSSID its own ESSID name, so unrelated
                // hidden networks do not share one ESSID.
                bssid.ItsEssidName = String.Format("{0} {1}", HIDDEN_SSID_NAME_PREFIX, bssid.ItsMacAddress);
                isHiddenEssid = true;
            }
            var bssidsEssidName = bssid.ItsEssidName;

            // Find the ESSID corresponding to the BSSID
            if (!ItsEssidCollection.TryGetValue(bssidsEssidName, out IEssidDetails essidDetails))
            {
                essidDetails = new EssidDetails(bssidsEssidName);
                ItsEssidCollection[bssidsEssidName] = essidDetails;
            }

            // Ensure BSSIDs are in the ESSID's list
            essidDetails.AddBssid(bssid);
            // Overwritten on every attach, so the most recently attached BSSID decides the ESSID's
            // hidden flag.
            essidDetails.SetIsHiddenEssid(isHiddenEssid);

            // Switching moves the BSSID out of its old ESSID and its network group before the new
            // ESSID is assigned.
            if(okayToSwitchEssids && bssid.ItsEssidDetails != null)
            {
                IEssidDetails oldEssid = bssid.ItsEssidDetails;

                // Remove BSSID from OLD ESSID's list
                oldEssid.Bssids.TryRemove(bssid.ItsMacAddress.Value, out var removedBssid);

                RemoveBssidFromNetworkGroups(bssid);

                if(oldEssid.IsHiddenEssid)
                {
                    // ItsEssidDetails still points to the old ESSID here, so the old placeholder
                    // ESSID is dropped from the collection by its name.
                    ItsEssidCollection.TryRemove(bssid.ItsEssidDetails.ItsName, out var removedEssid);
                }
            }

            // Set BSSID's ESSID to the new ESSID
            bssid.ItsEssidDetails = essidDetails;

            // Only a switch regroups here; AddBssid does the grouping itself on the first attach.
            if (okayToSwitchEssids)
            {
                GetOrCreateNetworkGroup(bssid);
            }

            // A connection reported before this BSSID existed is applied now. Clearing the field
            // first stops SetConnectedMacAddress from returning early on an equal MAC, so it marks
            // the BSSID connected and can publish the star request.
            if (Equals(bssid.ItsMacAddress, ItsConnectedMacAddress))
            {
                bssid.IsConnected = true;
                ItsConnectedMacAddress = null;
                SetConnectedMacAddress(bssid.ItsMacAddress);
            }
        }

        private void InitializeCollections()
        {
            ItsBssidCollection = new ConcurrentDictionary<ulong, IBssidDetails>();
            ItsEssidCollection = new ConcurrentDictionary<string, IEssidDetails>();
            ItsClientCollection = new ConcurrentDictionary<ulong, IClientDetails>();
            ItsRadioCollection = new List<IApRadioDetails>();
            ItsNetworkGroupCollection = new ConcurrentDictionary<Guid, NetworkGroup>();
            _hiddenBssids = new ConcurrentDictionary<ulong, IBssidDetails>();
            InitializeChannelCollection();
            // Vendor loading runs on the thread pool and the constructor does not wait for it.
            Task.Run(new Action(LoadVendors));
        }

        private void InitializeChannelCollection()
        {
            // Each call replaces the dictionary, so the clear handler gets a fresh table.
            ItsChannelCollection = new ConcurrentDictionary<Channel, IChannelDetails>();

            var channels = new List<Channel>();
            // Only the 2.4 GHz and 5 GHz bands are added to the table.
            channels.AddRange(Channel.GetChannelsInBand(ChannelBand.Band24Ghz, false));
            channels.AddRange(Channel.GetChannelsInBand(ChannelBand.Band5Ghz, false));

            foreach (var channel in channels)
            {
                // Each channel gets new ChannelDetails built from its number, band and center
                // frequency.
                var channelDetails = new ChannelDetails(channel.ItsChannelNumber, channel.ItsBand, channel.ItsCenterFrequency);
                ItsChannelCollection[channel] = channelDetails;
            }
        }

        private void LoadVendors()
        {
            _vendorGenerator.Initialize();
        }

        private void SetConnectedMacAddress(IMacAddress macAddress)
        {
            // object.Equals handles nulls, so setting null twice in a row is also a no-op.
            if (Equals(ItsConnectedMacAddress, macAddress))
            {
                return;
            }

            IBssidDetails previousBssid = null;
            IBssidDetails connectedBssid = null;

            // The previous BSSID, if still known, is marked disconnected before the new one is
            // marked connected.
            if (ItsConnectedMacAddress != null && ItsBssidCollection.ContainsKey(ItsConnectedMacAddress.Value))
            {
                previousBssid = ItsBssidCollection[ItsConnectedMacAddress.Value];
                previousBssid.IsConnected = false;
            }

            ItsConnectedMacAddress = macAddress;

            // An unknown MAC is still stored, so AttachBssidToEssid can apply it when that BSSID
            // appears.
            if (ItsConnectedMacAddress != null && ItsBssidCollection.ContainsKey(ItsConnectedMacAddress.Value))
            {
                connectedBssid = ItsBssidCollection[ItsConnectedMacAddress.Value];
                connectedBssid.IsConnected = true;
            }

            // Compares ESSID names, not MACs. Example: moving from a BSSID of "X" to a MAC not yet
            // seen compares "X" with null and publishes null, and roaming between two BSSIDs of
            // the same ESSID publishes nothing.
            if (previousBssid?.ItsEssidName != connectedBssid?.ItsEssidName)
            {
                _eventAggregator.GetEvent<StarNetworkRequestEvent>().Publish(connectedBssid?.ItsEssidDetails);
            }
        }

        #region PUBLIC EVENT HANDLERS

        private void ConfigureCollectionEventSubscriptions()
        {
            // The subscriptions are made once, from the constructor.
            _eventAggregator.GetEvent<ClearDataRequestEvent>().Subscribe(HandleClearDataRequestEvent);
            _eventAggregator.GetEvent<ConnectedMacAddressEvent>().Subscribe(HandleConnectedMacAddressEvent);
            _eventAggregator.GetEvent<WiFiConnectionChangedEvent>().Subscribe(HandleWiFiConnectionChangedEvent);
        }

        private void HandleClearDataRequestEvent(EventArgs args)
        {
            // ItsConnectedMacAddress is left as is, so the connection is applied again when that
            // BSSID is seen after the clear.
            ItsBssidCollection.Clear();
            ItsEssidCollection.Clear();
            ItsClientCollection.Clear();
            ItsChannelCollection.Clear();
            ItsNetworkGroupCollection.Clear();
            _hiddenBssids.Clear();

            // The radio list is not concurrent, so it is cleared under the same lock used
            // everywhere else.
            lock (_radioCollectionLock)
            {
                ItsRadioCollection.Clear();
            }

            // Rebuilds the fixed channel table, so channel lookups keep working after a clear.
            InitializeChannelCollection();

            // Published after all data is gone, so views that refresh see empty collections.
            _eventAggregator.GetEvent<ClearViewsRequestEvent>().Publish(EventArgs.Empty);
        }

        private void HandleConnectedMacAddressEvent(IMacAddress macAddress)
        {
            SetConnectedMacAddress(macAddress);
        }

        private void HandleWiFiConnectionChangedEvent(ConnectionAttributes connectionAttributes)
        {
            // Null attributes give a null MAC, which marks the previous BSSID disconnected.
            SetConnectedMacAddress(connectionAttributes?.GetMacAddressConnected());
        }

        #endregion

    }
}
