using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.WiFi.Core.Services;

/// <summary>
/// Exported to MEF as IWiFiCollectionsService. It owns the live collections and runs one background
/// task that performs queued collection trims one at a time.
/// Exported as IWiFiCollections too: the capture and the readers file into the collections of its base,
/// WiFiCollections (with the network groups), which the views, monitors and trims here read. Members named
/// as the base's hide them: IWiFiCollections is answered by the base's, IWiFiCollectionsService by these.
/// </summary>
[Export(typeof(IWiFiCollectionsService))]
[Export(typeof(IWiFiCollections))]
public class WiFiCollectionsService : WiFiCollections, IWiFiCollectionsService, IDisposable
{
    #region Constants

    public const int QUEUE_FLUSH_DELAY_MSEC = 100;

    public const string HIDDEN_SSID_NAME_PREFIX = "[HIDDEN] on";

    #endregion

    ConcurrentDictionary<ulong, IClientDetails> _ItsClientCollection;

    public ConcurrentDictionary<ulong, IClientDetails> ItsClientCollection
    {
        get => this._ItsClientCollection;
        private set => this._ItsClientCollection = value;
    }

    ConcurrentDictionary<ulong, IBssidDetails> _ItsBssidCollection;

    public ConcurrentDictionary<ulong, IBssidDetails> ItsBssidCollection
    {
        get => this._ItsBssidCollection;
        private set => this._ItsBssidCollection = value;
    }

    ConcurrentDictionary<ulong, IBssidDetails> _ItsRnrBssidCollection;

    public ConcurrentDictionary<ulong, IBssidDetails> ItsRnrBssidCollection
    {
        get => this._ItsRnrBssidCollection;
        private set => this._ItsRnrBssidCollection = value;
    }

    ConcurrentDictionary<string, IEssidDetails> _ItsEssidCollection;

    public ConcurrentDictionary<string, IEssidDetails> ItsEssidCollection
    {
        get => this._ItsEssidCollection;
        private set => this._ItsEssidCollection = value;
    }

    ConcurrentDictionary<Channel, ChannelDetails> _ItsChannelDetailsCollection;

    public ConcurrentDictionary<Channel, ChannelDetails> ItsChannelDetailsCollection
    {
        get => this._ItsChannelDetailsCollection;
        private set => this._ItsChannelDetailsCollection = value;
    }

    private List<IApRadioDetails> _ItsRadiosInTheRange;

    IMacAddress _ItsConnectedMacAddress;

    public IMacAddress ItsConnectedMacAddress
    {
        get => this._ItsConnectedMacAddress;
        private set => this._ItsConnectedMacAddress = value;
    }

    private readonly IEventAggregator _Eventaggregator;

    private readonly IVendorGenerator _ItsVendorGenerator;

    private readonly ITrimService _ItsTrimService;

    private ConcurrentDictionary<ulong, IBssidDetails> _ItsHiddenBssidCollection;

    private object _RadioLock => _radioCollectionLock;

    private BlockingCollection<DateTime> _ItsTrimTimesCollection;

    private CancellationTokenSource _ItsTrimTimeCancelSource;

    private Task _ItsTrimTask;

    [ImportingConstructor]
    public WiFiCollectionsService(IEventAggregator eventAggregator, IVendorGenerator vendorGenerator,
        ITrimService trimService) : base(eventAggregator, vendorGenerator)
    {
        _Eventaggregator = eventAggregator;
        _ItsVendorGenerator = vendorGenerator;
        _ItsTrimService = trimService;

        // Only a trim time is queued here; TrimOldCollection then runs on the worker task, so the
        // trim service's event never waits on a full collection pass.
        _ItsTrimService.HookDelegate(new TrimService.TrimDataDelegate(EnqueueTrimOldCollection));

        InitializeCollections();

        _ItsTrimTimesCollection = new BlockingCollection<DateTime>();

        _ItsTrimTimeCancelSource = new CancellationTokenSource();

        // The worker is started before the event subscriptions below, so every trim time queued by
        // the trim service has a consumer waiting for it.
        _ItsTrimTask = Task.Factory.StartNew(() => TrimTaskWorker(_ItsTrimTimeCancelSource.Token),
            _ItsTrimTimeCancelSource.Token);

        SetupEventListeners();
    }

    /// <summary>
    /// Return the BSSID attributes for a particular MAC Address, or null if
    /// the MAC Address does not exist in the collection.
    /// </summary>
    /// <param name="macAddress">The BBSID MAC Address to lookup</param>
    /// <returns>The BSSID attributes for the MAC Address</returns>
    public IBssidDetails GetBssid(IMacAddress macAddress)
    {
        IBssidDetails returnBssidAttributes;
        this.ItsBssidCollection.TryGetValue(macAddress.AsUint64, out returnBssidAttributes);

        return returnBssidAttributes;
    }

    /// <summary>
    /// Return the RNR BSSID attributes for a particular MAC Address, or
    /// null if the MAC Address does not exist in the RNR collection.
    /// </summary>
    /// <param name="macAddress">The BBSID MAC Address to lookup</param>
    /// <returns>The BSSID attributes for the MAC Address</returns>
    public IBssidDetails GetRnrBssid(IMacAddress macAddress)
    {
        IBssidDetails returnBssidAttributes;
        this.ItsRnrBssidCollection.TryGetValue(macAddress.AsUint64, out returnBssidAttributes);

        return returnBssidAttributes;
    }

    /// <summary>
    /// Return the Client attributes for a particular MAC Address, or null if
    /// the MAC Address does not exist in the collection and addIfNotFound is false.
    /// </summary>
    /// <param name="macAddress">The Client MAC ADdress to lookup</param>
    /// <param name="addIfNotFound">If true, then add a new Client MAC entry to the collection and return its attributes.</param>
    /// <returns>The Client attributes for the MAC Address</returns>
    public IClientDetails GetClient(IMacAddress macAddress, bool addIfNotFound)
    {
        // A stored null value is treated the same as a missing entry.
        IClientDetails returnClientAttributes = null;
        var foundAttributes = this.ItsClientCollection.TryGetValue(macAddress.AsUint64, out returnClientAttributes);

        if (returnClientAttributes != null)
        {
            return returnClientAttributes;
        }

        if (addIfNotFound)
        {
            string vendor = _ItsVendorGenerator.GetVendor(macAddress);

            if (string.IsNullOrWhiteSpace(vendor))
            {
                // The "Randomized" label is used only when the vendor lookup gives nothing, so a
                // vendor that is found always wins.
                if (macAddress.IsMacRandomized)
                {
                    vendor = "Randomized";
                }
            }

            var client = new ClientDetails(macAddress, vendor);

            // If the ClientDetails constructor leaves the MAC address unset, null is returned and
            // nothing is added or published.
            if (client.ItsMacAddress == null)
            {
                return null;
            }

            returnClientAttributes = client;

            // If another thread added the same MAC first, TryAdd fails, but this call still
            // returns and announces its own new instance.
            this.ItsClientCollection.TryAdd(macAddress.AsUint64, returnClientAttributes);

            this._Eventaggregator.GetEvent<ClientAddedEvent>().Publish(returnClientAttributes);
        }

        return returnClientAttributes;
    }

    /// <summary>
    /// Return the Channel details for a particular channel number
    /// or null if the channel number does not exist.
    /// </summary>
    /// <param name="channel">The Channel number to lookup.</param>
    /// <returns>The ChannelDetails of the channel.</returns>
    public ChannelDetails GetChannel(Channel channel)
    {
        ChannelDetails returnChannelAttributes;
        this.ItsChannelDetailsCollection.TryGetValue(channel, out returnChannelAttributes);

        return returnChannelAttributes;
    }

    /// <summary>
    /// Add an Ap radio details to collection
    /// </summary>
    /// <param name="radio">Details of radio</param>
    public void AddRadio(IApRadioDetails radio)
    {
        lock (this._RadioLock)
        {
            // Only the first BSSID of the radio identifies it. A radio with an empty BSSID
            // collection yields a default pair with a null Value, so it is never stored.
            var kvp = radio.ItsBssidCollection.FirstOrDefault();
            var bssid = kvp.Value as IBssidDetails;

            ulong? advertisingBssidInt = null;

            if (bssid != null)
            {
                advertisingBssidInt = bssid.ItsMacAddress.AsUint64;
            }

            if (advertisingBssidInt == null)
            {
                return;
            }

            // A radio whose advertising BSSID is already listed is ignored, so the first radio
            // object seen for an access point is the one kept.
            bool foundDuplicate = this._ItsRadiosInTheRange
                .Any(x => x.ItsAdvertisingBssid == (ulong)advertisingBssidInt);

            if (foundDuplicate)
            {
                return;
            }

            this._ItsRadiosInTheRange.Add(radio);
        }
    }

    /// <summary>
    /// Return all radios stored in collection.
    /// </summary>
    /// <returns>List of all radios</returns>
    public List<IApRadioDetails> GetRadios()
    {
        lock (this._RadioLock)
        {
            // Callers get a copy taken under the lock, so they can enumerate it while other
            // threads add, trim or clear radios.
            return this._ItsRadiosInTheRange.ToList();
        }
    }

    /// <summary>
    /// Return all radios whose advertising BSSID is seen on the given channel
    /// </summary>
    /// <param name="channel">The Channel to search for.</param>
    /// <returns>List of all radios whose advertising BSSID is seen on the given channel</returns>
    public List<IApRadioDetails> GetRadiosOnChannel(Channel channel)
    {
        // A null channel gives an empty list rather than matching radios whose Channel is null.
        if (channel == null)
        {
            return new List<IApRadioDetails>();
        }

        lock (this._RadioLock)
        {
            return this._ItsRadiosInTheRange
                .Where(x => channel.Equals(x.Channel))
                .ToList();
        }
    }

    /// <summary>
    /// Add a BSSID with its attributes to the collection of BSSID's
    /// </summary>
    /// <param name="bssid">The BSSID Attributes</param>
    public void AddBssid(IBssidDetails bssid)
    {
        // The ContainsKey check and TryAdd are separate steps. Two threads adding the same BSSID
        // at once can both get past the check, but only one TryAdd succeeds.
        if (this.ItsBssidCollection.ContainsKey(bssid.ItsMacAddress.AsUint64))
        {
            return;
        }

        this.ItsBssidCollection.TryAdd(bssid.ItsMacAddress.AsUint64, bssid);

        if (string.IsNullOrWhiteSpace(bssid.ItsVendorname))
        {
            var bssidTemp = bssid;
            var vendorString = _ItsVendorGenerator.GetVendor(bssid.ItsMacAddress);

            bssidTemp.ItsVendorname = vendorString;
        }

        // Only BSSIDs with a non-null SSID are attached here. AttachBssidToEssid still treats a
        // blank SSID string as hidden.
        if (bssid.ItsSsid != null)
        {
            this.AttachBssidToEssid(bssid, false, false);
        }

        // A MAC that turns out to be an access point is dropped from the client collection, so the
        // same address is never both a client and a BSSID.
        if (this.ItsClientCollection.ContainsKey(bssid.ItsMacAddress.AsUint64))
        {
            IClientDetails client;
            this.ItsClientCollection.TryRemove(bssid.ItsMacAddress.AsUint64, out client);
        }

        this._Eventaggregator.GetEvent<BssidAddedEvent>().Publish(bssid);
    }

    /// <summary>
    /// Add a BSSID with its attributes to the collection of BSSID's
    /// </summary>
    /// <param name="bssid">The RNR BSSID Attributes</param>
    public void AddRnrBssid(IBssidDetails bssid)
    {
        // An RNR BSSID that is already present is not replaced, yet its vendor is still filled in
        // and BssidAddedEvent is published again.
        this.ItsRnrBssidCollection.TryAdd(bssid.ItsMacAddress.AsUint64, bssid);

        if (string.IsNullOrWhiteSpace(bssid.ItsVendorname))
        {
            var vendorString = _ItsVendorGenerator.GetVendor(bssid.ItsMacAddress);

            bssid.ItsVendorname = vendorString;
        }

        this._Eventaggregator.GetEvent<BssidAddedEvent>().Publish(bssid);
    }

    /// <summary>
    /// Removes the specified ESSID from _ItsEssidCollection
    /// </summary>
    /// <param name="essid">ESSID to remove</param>
    public void RemoveEssid(IEssidDetails essid)
    {
        // Hidden ESSIDs are keyed by their generated name, so this removal also works for names
        // built from HIDDEN_SSID_NAME_PREFIX.
        var attachee = essid != null ? essid.ItsSsidString : null;
        if (attachee == null)
        {
            return;
        }

        this.ItsEssidCollection.TryRemove(attachee, out _);
    }

    /// <summary>
    /// Give visible names to APs that broadcast no SSID.
    /// 
    /// Each hidden BSSID is attached to an ESSID named after another BSSID
    /// of the same radio that does broadcast its SSID.
    /// </summary>
    public void AttachHiddenSsidsToKnownSsids()
    {
        IBssidDetails bssid;

        if (this._ItsHiddenBssidCollection.Count == 0)
        {
            return;
        }

        List<ulong> attacheesWithBssidsRemaining = new List<ulong>();

        // This works on a snapshot so entries can be removed after the loop. Hidden BSSIDs with no
        // radio, or with no named sibling on the radio, stay queued for a later call.
        foreach (var currentBssid in this._ItsHiddenBssidCollection.Values.ToList())
        {
            if (currentBssid.ItsRadio == null)
            {
                continue;
            }

            foreach (var otherBssid in currentBssid.ItsRadio.ItsBssidCollection.Values)
            {
                // If this is the same BSSID, skip it
                if (otherBssid == currentBssid)
                {
                    continue;
                }

                // If this one is also hidden, skip it
                if (string.IsNullOrWhiteSpace(otherBssid.ItsSsid))
                {
                    continue;
                }

                // Give that hidden ESSID a name
                currentBssid.ItsEssidAsString = $"{HIDDEN_SSID_NAME_PREFIX} {otherBssid.ItsSsid}";

                attacheesWithBssidsRemaining.Add(currentBssid.ItsMacAddress.AsUint64);

                // Switching is allowed so the BSSID leaves its placeholder ESSID, which is removed
                // because it is hidden.
                this.AttachBssidToEssid(currentBssid, true, true);

                break;
            }
        }

        foreach (var attachee in
                 attacheesWithBssidsRemaining)
        {
            this._ItsHiddenBssidCollection.TryRemove(attachee, out bssid);
        }
    }

    /// <summary>
    /// This method trims data from collection leaving data recorded after \a trimDateTime
    /// </summary>
    /// <param name="trimDateTime">Time for trimming</param>
    public void TrimOldData(DateTime trimDateTime)
    {
        foreach (var bssid in this.ItsBssidCollection.Values)
        {
            bssid.TrimOldData(trimDateTime);
        }

        foreach (var attachee in this.ItsEssidCollection.Values)
        {
            attachee.TrimOldData(trimDateTime);
        }

        foreach (var client in this.ItsClientCollection.Values)
        {
            client.TrimOldData(trimDateTime);
        }

        foreach (var channelDetails in this.ItsChannelDetailsCollection.Values)
        {
            channelDetails.TrimOldData(trimDateTime);
        }
    }

    /// <summary>
    /// Trim the data structure of all old clients, bssids, etc.
    /// </summary>
    public void TrimOldCollection(DateTime trimDateTime)
    {
        IClientDetails clientAttributes;
        IBssidDetails bssidAttributes;
        IClientDetails newClientAttributes;
        IEssidDetails newEssidAttributes;
        IBssidDetails newBssidAttributes;
        IClientDetails newClientAttributes2;

        // Each pass works over a ToList snapshot, so entries can be removed from the concurrent
        // dictionaries while the pass runs. An entry added after the snapshot is kept until the
        // next trim.
        foreach (var currentClient in
                 this.ItsClientCollection.ToList()) // copy of ToList() made to modify the original list without exception
        {
            if (currentClient.Value.ItsLastSeenTime < trimDateTime)
            {
                this.ItsClientCollection.TryRemove(currentClient.Key, out clientAttributes);
            }
        }

        // A BSSID that is still live keeps its place but loses any client that has not been seen
        // since the trim time.
        foreach (var currentBssid in this.ItsBssidCollection.ToList()) // copy of ToList() made to modify the original list without exception
        {
            if (currentBssid.Value.ItsLastSeenTime < trimDateTime)
            {
                this.ItsBssidCollection.TryRemove(currentBssid.Key, out bssidAttributes);
            }
            else
            {
                foreach (var currentClient in currentBssid.Value.ItsClientCollection.ToList()) // copy of ToList() made to modify the original list without exception
                {
                    if (currentClient.Value.ItsLastSeenTime < trimDateTime)
                    {
                        currentBssid.Value.ItsClientCollection.TryRemove(currentClient.Key, out newClientAttributes);
                    }
                }
            }
        }

        foreach (var currentEssid in this.ItsEssidCollection.ToList()) // copy of ToList() made to modify the original list without exception
        {
            if (currentEssid.Value.ItsLastSeenTime < trimDateTime)
            {
                this.ItsEssidCollection.TryRemove(currentEssid.Key, out newEssidAttributes);
            }
            else
            {
                foreach (var currentBssid1 in currentEssid.Value.ItsBssidCollection.ToList()
                             ) // copy of ToList() made to modify the original list without exception
                {
                    if (currentBssid1.Value.ItsLastSeenTime < trimDateTime)
                    {
                        currentEssid.Value.ItsBssidCollection.TryRemove(currentBssid1.Key, out newBssidAttributes);
                    }
                }

                foreach (var currentClient1 in
                         currentEssid.Value.ItsClientCollection.ToList()
                         ) // copy of ToList() made to modify the original list without exception
                {
                    if (currentClient1.Value.ItsLastSeenTime < trimDateTime)
                    {
                        currentEssid.Value.ItsClientCollection.TryRemove(currentClient1.Key,
                            out newClientAttributes2);
                    }
                }
            }
        }

        // Stale BSSIDs are removed from each radio, and a radio with none left is dropped. The
        // lock keeps AddRadio and GetRadios from seeing a half-trimmed list.
        lock (this._RadioLock)
        {
            foreach (var radioDetails in this._ItsRadiosInTheRange.ToList())
            {
                foreach (
                    var currentBssid in radioDetails.ItsBssidCollection.ToList()
                ) // copy of ToList() made to modify the original list without exception
                {
                    if (currentBssid.Value.ItsLastSeenTime < trimDateTime)
                    {
                        radioDetails.ItsBssidCollection.TryRemove(currentBssid.Key, out bssidAttributes);
                    }
                }

                if (!radioDetails.ItsBssidCollection.Any())
                {
                    this._ItsRadiosInTheRange.Remove(radioDetails);
                }
            }
        }

        // The channel summaries are rebuilt after removal, so they never point at a strongest or
        // priority BSSID that has just been trimmed.
        this.UpdateRadios();

        this._Eventaggregator.GetEvent<WiFiCollectionsUpdatedEvent>().Publish(EventArgs.Empty);
    }

    /// <summary>
    /// Update WiFi Collection based on start and end points of time range.
    /// </summary>
    /// <param name="startTime">Start time of time range slider</param>
    /// <param name="endTime">End time of time range slider</param>
    public void UpdateWiFiCollectionOnTimeRangeChanged(DateTime startTime, DateTime endTime)
    {
        // Counts connected clients per channel. For example, three clients on channel 6 give the
        // entry 6 -> 3.
        Dictionary<Channel, int> channelCount = new Dictionary<Channel, int>();
        ClientDetails clientDetails = null;

        foreach (var client in this.ItsClientCollection.Values)
        {
            client.UpdateTimeFrameDuration(endTime - startTime);

            client.UpdatePacketCountForTime(startTime, endTime);

            clientDetails = client as ClientDetails;

            if (clientDetails != null)
            {
                clientDetails.UpdateAssociationForTime(endTime);
            }

            // Clients never seen keep MinValue, and end minus MinValue would give a huge span, so
            // they are skipped.
            if (client.ItsLastSeenTime != DateTime.MinValue)
            {
                client.UpdateLastSignalSince(endTime - client.ItsLastSeenTime);
            }

            if (client.ItsConnectedChannel == null)
            {
                continue;
            }

            // A client is counted only when its connected channel number is positive.
            if (client.ItsConnectedChannelNumber <= 0)
            {
                continue;
            }

            if (channelCount.ContainsKey(client.ItsConnectedChannel))
            {
                channelCount[client.ItsConnectedChannel] = channelCount[client.ItsConnectedChannel] + 1;

            }
            else
            {
                channelCount.Add(client.ItsConnectedChannel, 1);
            }
        }

        foreach (var bssid in this.ItsBssidCollection.Values)
        {
            bssid.UpdateTimeFrameDuration(endTime - startTime);

            bssid.UpdatePacketCountForTime(startTime, endTime);

            bssid.UpdatePacketsFromSourceForTime(startTime, endTime);
        }

        foreach (var attachedEssid in this.ItsEssidCollection.Values)
        {
            attachedEssid.UpdateLastSignalSince(endTime);
        }

        Channel collectionChannel = null;

        foreach (var channel in this.ItsChannelDetailsCollection.Values)
        {
            channel.UpdateTimeRange(startTime, endTime);

            // A new Channel is built for the lookup, so the match depends on Channel equality and
            // hashing by band and number, not on reference.
            collectionChannel = new Channel(channel.ItsBand, channel.ItsChannelNumber);

            if (channelCount.ContainsKey(collectionChannel))
            {
                channel.AddClientRelatedChannelStats(channelCount[collectionChannel]);

            }
            else
            {
                // Channels with no connected clients get zero explicitly, so stale counts from an
                // earlier range are overwritten.
                channel.AddClientRelatedChannelStats(0);
            }
        }

        lock (this._RadioLock)
        {
            foreach (var radioDetails in this._ItsRadiosInTheRange)
            {
                radioDetails.UpdateRadio();
            }
        }

        this.UpdateRadios();

        this._Eventaggregator.GetEvent<WiFiCollectionsUpdatedOnTimeFrameChangedEvent>().Publish(EventArgs.Empty);
    }

    #region Private Functions

    /// <summary>
    /// Updates every channel with the strongest and the busiest BSSID seen on it
    /// </summary>
    private void UpdateRadios()
    {
        foreach (var item in this.ItsChannelDetailsCollection)
        {
            var channelKey = item.Key;
            var trueChannel = item.Value;
            bool isOnLan = false;
            var maximumPercentage = 0.0;
            int maximumPacketCountOnChannel = 0;
            IBssidDetails strongestRadio = null;
            IBssidDetails priorityRadio = null;

            // This matches by reference, so a BSSID counts toward a channel only when its Channel
            // is the very key object stored in the channel collection.
            var result = this.ItsBssidCollection.Values
                .Where(x => ReferenceEquals(x.ItsChannelInfo.Channel, channelKey));

            foreach (IBssidDetails bssidDetails in result)
            {
                bssidDetails.ItsChannelUtilization = trueChannel.ItsChannelUtilization;

                // Any BSSID on the channel with a connection type other than WLan marks the
                // channel as having LAN data.
                if (bssidDetails.ItsConnectionType != ConnectionType.WLan)
                {
                    isOnLan = true;
                }

                // update strongest bssid
                if (bssidDetails.ItsPercentage > maximumPercentage)
                {
                    maximumPercentage = bssidDetails.ItsPercentage;
                    strongestRadio = bssidDetails;
                }

                if (bssidDetails.ItsPacketCountOnChannel != null)
                {
                    if (bssidDetails.ItsPacketCountOnChannel > maximumPacketCountOnChannel)
                    {
                        maximumPacketCountOnChannel = bssidDetails.ItsPacketCountOnChannel.Value;
                        priorityRadio = bssidDetails;
                    }
                }
            }

            // This check comes after the loop, so a null channel entry still sets channel
            // utilization on its BSSIDs, copying in a null value.
            if (trueChannel == null)
            {
                continue;
            }

            trueChannel.ItsHasLanData = isOnLan;

            // A peak of zero is stored as null, so a channel with no traffic or no signal shows no
            // value and no BSSID instead of a zero.
            if (maximumPacketCountOnChannel > 0)
            {
                trueChannel.ItsPacketCountOnChannel = maximumPacketCountOnChannel;

                trueChannel.ItsPriorityBssid = priorityRadio;
            }
            else
            {
                trueChannel.ItsPacketCountOnChannel = null;
                trueChannel.ItsPriorityBssid = null;
            }

            if (maximumPercentage > 0)
            {
                trueChannel.ItsPeakPercentageOnChannel = maximumPercentage;
                trueChannel.ItsStrongestBssid = strongestRadio;
            }
            else
            {
                trueChannel.ItsPeakPercentageOnChannel = null;
                trueChannel.ItsStrongestBssid = null;
            }
        }
    }

    /// <summary>
    /// Assigns hidden ESSIDs to the specified BSSID, or to their known names
    /// </summary>
    public void AttachBssidToEssid(IBssidDetails bssid, bool okayToSwitchEssids = false, bool isHiddenEssid = false)
    {
        IEssidDetails essid;
        IBssidDetails whatDidIPurge;
        IEssidDetails ifHadBeenCovert;

        // A BSSID that already has an ESSID keeps it unless switching is allowed.
        var essidAttributes = bssid.ItsEssid;
        if (essidAttributes != null && !okayToSwitchEssids)
        {
            return;
        }

        if (string.IsNullOrWhiteSpace(bssid.ItsEssidAsString))
        {
            // A hidden BSSID already waiting for a name is not given another placeholder.
            if (this._ItsHiddenBssidCollection.ContainsKey(bssid.ItsMacAddress.AsUint64))
            {
                return;
            }

            this._ItsHiddenBssidCollection.TryAdd(bssid.ItsMacAddress.AsUint64, bssid);

            // The placeholder is the prefix followed by the BSSID's own MAC, so each hidden BSSID
            // gets its own ESSID until AttachHiddenSsidsToKnownSsids renames it.
            bssid.ItsEssidAsString = string.Format("{0} {1}", HIDDEN_SSID_NAME_PREFIX, bssid.ItsMacAddress);
            isHiddenEssid = true;
        }

        string essidAttributesAsString = bssid.ItsEssidAsString;
        if (this.ItsEssidCollection.TryGetValue(essidAttributesAsString, out essid) == false)
        {
            essid = new EssidDetails(essidAttributesAsString);
            this.ItsEssidCollection.TryAdd(essidAttributesAsString, essid);
        }

        essid.AttachBssid(bssid);
        // The hidden flag is whatever this call passes in, so one attach can change the flag for
        // every BSSID already sharing this ESSID name.
        essid.IsHidden = isHiddenEssid;

        if (okayToSwitchEssids)
        {
            if (bssid.ItsEssid != null)
            {
                var oldEssid = bssid.ItsEssid;
                // The BSSID is taken out of its old ESSID before ItsEssid is replaced; otherwise
                // the old ESSID would keep a stale reference to it.
                oldEssid.ItsBssidCollection.TryRemove(bssid.ItsMacAddress.AsUint64, out whatDidIPurge);

                if (oldEssid.IsHidden)
                {
                    this.ItsEssidCollection.TryRemove(oldEssid.ItsSsidString, out ifHadBeenCovert);
                }
            }
        }
        bssid.ItsEssid = essid;

        // A connection reported before this BSSID had an ESSID is held in ItsConnectedMacAddress.
        // Clearing it first makes ConnectedBssidChanged treat the address as new rather than
        // return early, so the BSSID is marked connected.
        if (!Equals(bssid.ItsMacAddress, this.ItsConnectedMacAddress))
        {
            return;
        }

        this.ItsConnectedMacAddress = null;
        bssid.IsConnected = true;
        this.ConnectedBssidChanged(bssid.ItsMacAddress);
    }

    /// <summary>
    /// Creates the collections and the channel details
    /// </summary>
    private void InitializeCollections()
    {
        // The BSSIDs, clients, ESSIDs and radios are the base's, which IWiFiCollections' writers fill.
        this.ItsBssidCollection = base.ItsBssidCollection;

        this._ItsHiddenBssidCollection = new ConcurrentDictionary<ulong, IBssidDetails>();

        this.ItsClientCollection = base.ItsClientCollection;

        this.ItsEssidCollection = base.ItsEssidCollection;

        this.ItsChannelDetailsCollection = new ConcurrentDictionary<Channel, ChannelDetails>();

        this.InitializeChannels();

        this.ItsRnrBssidCollection = new ConcurrentDictionary<ulong, IBssidDetails>();

        this._ItsRadiosInTheRange = base.ItsRadioCollection;

        // The vendor list loads in the background. Vendor lookups made before it finishes may
        // return an empty name, and AddBssid and AddRnrBssid only fill in the vendor when the name
        // is blank.
        Task.Run(new Action(LoadVendors));

        // A second handler on the same event. It trims the history inside each entry right away on
        // the raising thread, while EnqueueTrimOldCollection queues removal of whole entries.
        this._ItsTrimService.TrimDataEvent += new TrimService.TrimDataDelegate(TrimOldData);
    }

    /// <summary>
    /// Adds the details of every known channel to the channel details collection
    /// </summary>
    private void InitializeChannels()
    {
        foreach (var channel in Channel.GetChannels(ChannelBand.TwoPointFourGhz, true))
        {
            var channelDetails = new ChannelDetails(channel.ItsBand, channel.ItsChannelNumber, channel.ItsCenterFrequency);

            this.ItsChannelDetailsCollection.TryAdd(channel, channelDetails);
            ItsChannelCollection[channel] = channelDetails;
        }

        foreach (var channel in Channel.GetChannels(ChannelBand.FiveGhz, true))
        {
            var channelDetails = new ChannelDetails(channel.ItsBand, channel.ItsChannelNumber, channel.ItsCenterFrequency);

            this.ItsChannelDetailsCollection.TryAdd(channel, channelDetails);
            ItsChannelCollection[channel] = channelDetails;
        }
    }

    /// <summary>
    /// Loads the vendor list of the vendor generator
    /// </summary>
    private void LoadVendors()
    {
        this._ItsVendorGenerator.Initialize();
    }

    /// <summary>
    /// Subscribe to events
    /// </summary>
    private void SetupEventListeners()
    {
        _Eventaggregator.GetEvent<ClearAllDataRequestEvent>().Subscribe((args) => RequestClearAllData(args));

        _Eventaggregator.GetEvent<WiFiConnectionChangedEvent>()
            .Subscribe((connectionAttributes) => ConnectedMacAddressChanged(connectionAttributes));

        _Eventaggregator.GetEvent<LiveStatusChangedEvent>().Subscribe((status) => LiveStatusChanged(status));

        _Eventaggregator.GetEvent<ConnectedMacAddressEvent>()
            .Subscribe((macAddress) => ConnectedMacAddressChanged(macAddress));
    }

    /// <summary>
    /// Called when WiFi live mode changed
    /// </summary>
    /// <param name="status">
    /// True == live mode is on,
    /// False != live mode is off
    /// </param>
    private void LiveStatusChanged(bool status)
    {
        // Live mode turns background trimming off, and leaving live mode turns it back on.
        if (status)
        {
            this._ItsTrimService.DeActivateTrimService();
        }
        else
        {
            this._ItsTrimService.ActivateTrimService();
        }
    }

    /// <summary>
    /// Clears all collections from the WiFi Service
    /// </summary>
    private void RequestClearAllData(EventArgs args)
    {
        this.ItsBssidCollection.Clear();
        this.ItsRnrBssidCollection.Clear();
        this.ItsEssidCollection.Clear();
        this.ItsClientCollection.Clear();

        lock (this._RadioLock)
        {
            this._ItsRadiosInTheRange.Clear();
        }

        // Channel details are cleared and then rebuilt, so the standard channel set is always
        // present after a clear. Readers may briefly see an empty channel collection.
        this.ItsChannelDetailsCollection.Clear();
        this._ItsHiddenBssidCollection.Clear();

        this.InitializeChannels();

        this._Eventaggregator.GetEvent<ClearViewsRequestEvent>().Publish(EventArgs.Empty);
    }

    /// <summary>
    /// Update the connected mac address
    /// </summary>
    private void ConnectedMacAddressChanged(IMacAddress macAddress)
    {
        this.ConnectedBssidChanged(macAddress);
    }

    /// <summary>
    /// Updates the connected bssid
    /// </summary>
    /// <param name="macAddress"></param>
    private void ConnectedBssidChanged(IMacAddress macAddress)
    {
        // Repeated reports of the same connection are ignored. Equals also makes a null-to-null
        // change a no-op.
        if (Equals(ItsConnectedMacAddress, macAddress))
        {
            return;
        }

        // Unmark the previously connected BSSID
        if (ItsConnectedMacAddress != null)
        {
            // The previous BSSID may have been trimmed or cleared already, so the lookup is
            // checked before the flag is cleared.
            if (this.ItsBssidCollection.ContainsKey(ItsConnectedMacAddress.AsUint64))
            {
                this.ItsBssidCollection[ItsConnectedMacAddress.AsUint64].IsConnected = false;
            }
        }

        ItsConnectedMacAddress = macAddress;

        // Mark the newly connected BSSID
        if (ItsConnectedMacAddress != null)
        {
            if (this.ItsBssidCollection.ContainsKey(ItsConnectedMacAddress.AsUint64))
            {
                this.ItsBssidCollection[ItsConnectedMacAddress.AsUint64].IsConnected = true;
            }
        }
    }

    private void ConnectedMacAddressChanged(ConnectionAttributes connectionAttributes)
    {
        this.ConnectedBssidChanged((connectionAttributes != null ? connectionAttributes.ItsMacAddress : null));
    }

    /// <summary>
    /// Persistent task that will call the Trim Service when indicated to do so.
    /// </summary>
    /// <param name="token">The CancellationToken</param>
    private void TrimTaskWorker(CancellationToken token)
    {
        try
        {
            // This blocks until a trim time is queued. Trims run one after another in queue order,
            // and cancellation ends the loop by throwing.
            foreach (var timeStamp in this._ItsTrimTimesCollection.GetConsumingEnumerable(token))
            {
                this.TrimOldCollection(timeStamp);
            }
        }
        catch (OperationCanceledException e)
        {
            return;
        }
    }

    /// <summary>
    /// Enqueue a time read from the eventArgument to initiate the trimming
    /// of the WiFi collections to the calculated trim time.
    /// </summary>
    /// <param name="trimTime">The time to trim the collections.</param>
    public void EnqueueTrimOldCollection(DateTime trimTime)
    {
        // After Dispose has called CompleteAdding, Add would throw InvalidOperationException. This
        // check avoids that, but a concurrent CompleteAdding can still land between the check and
        // the Add.
        if (this._ItsTrimTimesCollection.IsAddingCompleted)
            return;
        this._ItsTrimTimesCollection.Add(trimTime);
    }

    #endregion

    public void Dispose()
    {
        var trimDataService = this._ItsTrimService;

        if (trimDataService != null)
        {
            // A new delegate built from the same method removes the earlier subscription, because
            // delegates compare equal by target and method. The TrimOldData handler added during
            // initialization stays subscribed.
            trimDataService.TrimDataEvent -= new TrimService.TrimDataDelegate(EnqueueTrimOldCollection);
        }

        var trimTimesCollection = this._ItsTrimTimesCollection;

        if (trimTimesCollection != null)
        {
            // Adding is completed before cancelling, so no new trim times are accepted while the
            // worker shuts down.
            trimTimesCollection.CompleteAdding();
        }

        var trimTimeCancelSource = this._ItsTrimTimeCancelSource;

        if (trimTimeCancelSource != null)
        {
            trimTimeCancelSource.Cancel();
        }

        try
        {
            var trimTask = this._ItsTrimTask;

            if (trimTask != null)
            {
                // This waits only 2 milliseconds, so a trim still in progress may keep running
                // after Dispose returns.
                trimTask.Wait(2);
            }
        }
        catch (AggregateException e)
        {
            // ignore, thrown in response to an operation we don't care about
        }

        var cts = this._ItsTrimTimeCancelSource;

        if (cts == null)
        {
            return;
        }

        // The token source is disposed last, after the worker has been cancelled and waited on.
        cts.Dispose();
    }
}
