/*
 * Aggregates the state of one network name across all of its BSSIDs. AddBssid merges each new
 * BSSID's reference data (PHY type, security method, basic rates, channel) into the totals. Update
 * is then run once per scan time. It recomputes counts, RSSI maxima, air time, events and seen
 * times from every BSSID and appends a DeviceTimeSegment to a locked queue, which
 * TrimTimeSegmentCollection shortens and GetAllTimeSegments copies. UpdateValuesOnTimeRangeChanged
 * repeats the recompute without adding segments. Both recompute methods share the _itsCurrent*
 * scratch fields. AddDeviceToSegment and RemoveDeviceFromSegment keep per-MAC reference counts
 * that set the device count stored in each segment.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Drawing;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Core.Models
{
    public partial class EssidDetails : NotificationObject, IEssidDetails
    {
        #region Private Fields

        //Reference data
        private readonly Dictionary<string, int> _itsDeviceMap;
        private readonly string _itsEssid;

        //Stateful data
        private readonly ConcurrentDictionary<ulong, IBssidDetails> _itsBssidCollection;
        private readonly ConcurrentDictionary<ulong, IClientDetails> _itsClientCollection;

        private readonly PhyTypeInfo _itsAggregatePhyTypeInfo;
        private readonly SecurityInfo _itsAggregateSecurityInfo;
        /// <summary>
        /// A SortedList keyed by channel number, so GetChannelsString lists channels in ascending
        /// order.
        /// </summary>
        private readonly SortedList<uint, ChannelInfo> _itsChannels;
        /// <summary>
        /// The recompute methods only raise this and never lower it, so it holds the highest BSSID
        /// rate seen over all calls.
        /// </summary>
        private double _itsMaxDataRate;
        private List<double> _itsBasicRates;

        private string _itsChannelsString;
        private string _itsBasicRatesString;
        private int _itsBssCount;
        private int _itsPacketCount;
        private bool _itsConnectedFlag;
        private WiFiEvents _itsClientActions;
        private DateTime _itsRssiBelowThresholdTime;
        private bool _itsRssiExceededThresholdFlag;
        private bool _itsFirstSessionSeenFlag;
        private bool _itsHasNewBssidFlag;
        private int _itsTotalClientCount;
        private int? _itsMaxRssi;
        private int? _itsSecondMaxRssi;
        private int? _itsMaxTwoFourGhzRssi;
        private int? _itsMaxFiveGhzRssi;
        private int? _itsMaxSixGhzRssi;
        private double _itsMaxAirTimePercentage;
        private Color _itsColor;
        private DateTime _itsFirstSeenDateTime;
        private DateTime _itsLastSeenDateTime;
        private TimeSpan _itsLastSeenTimeSpan;
        /// <summary>
        /// Guards only _itsTimeSegments; no other field is accessed under this lock.
        /// </summary>
        private Object _itsSegmentLock;
        private Queue<DeviceTimeSegment> _itsTimeSegments;
        /// <summary>
        /// Scan times at which ItsMaxRssi and ItsSecondMaxRssi were last assigned. They start at
        /// DateTime.MinValue, so the first scan that lacks an RSSI clears the value at once.
        /// </summary>
        private DateTime _itsMaxRssiUpdateTime;
        private DateTime _itsSecondMaxRssiUpdateTime;
        /// <summary>
        /// Scratch values that Update and UpdateValuesOnTimeRangeChanged reset to null and then
        /// fill while walking the BSSIDs.
        /// </summary>
        private int? _itsCurrentMaxRssi;
        private int? _itsCurrentMaxTwoFourGhzRssi;
        private int? _itsCurrentMaxFiveGhzRssi;
        private int? _itsCurrentMaxSixGhzRssi;
        private int? _itsCurrentSecondMaxRssi;
        /// <summary>
        /// Number of distinct MAC keys whose count in _itsDeviceMap is above zero.
        /// </summary>
        private int _itsSegmentDeviceCount;
        private bool _itsHiddenFlag;

        #endregion

        #region Public Properties

        public string ItsSsid
        {
            get { return _itsEssid; }
        }

        public Color ItsColor
        {
            get { return _itsColor; }
            set
            {
                _itsColor = value;
            }
        }

        public ConcurrentDictionary<ulong, IBssidDetails> ItsBssidCollection
        {
            get { return _itsBssidCollection; }
        }

        public ConcurrentDictionary<ulong, IClientDetails> ItsClientCollection
        {
            get { return _itsClientCollection; }
        }

        public PhyTypeInfo ItsAggregatePhyTypeInfo
        {
            get { return _itsAggregatePhyTypeInfo; }
        }

        public SecurityInfo ItsAggregateSecurityInfo
        {
            get { return _itsAggregateSecurityInfo; }
        }

        public SortedList<uint, ChannelInfo> ItsChannels
        {
            get { return _itsChannels; }
        }

        public double ItsMaxDataRate
        {
            get { return _itsMaxDataRate; }
            private set { _itsMaxDataRate = value; }
        }

        public List<double> ItsBasicRates
        {
            get { return _itsBasicRates; }
            set { _itsBasicRates = value; }
        }

        public DateTime ItsRssiBelowThresholdTime
        {
            get { return _itsRssiBelowThresholdTime; }
            set { _itsRssiBelowThresholdTime = value; }
        }

        public bool ItsRssiExceededThresholdFlag
        {
            get { return _itsRssiExceededThresholdFlag; }
            set { _itsRssiExceededThresholdFlag = value; }
        }

        public string ItsBasicRatesString
        {
            get { return _itsBasicRatesString; }
            set
            {
                // Like the other notifying setters, returns early on an equal value, so
                // PropertyChanged fires only on a real change.
                if (value == _itsBasicRatesString) return;
                _itsBasicRatesString = value;
                RaisePropertyChanged(() => ItsBasicRatesString);
            }
        }

        public int ItsBssCount
        {
            get { return _itsBssCount; }
            set
            {
                if (value == _itsBssCount) return;
                _itsBssCount = value;
                RaisePropertyChanged(() => ItsBssCount);
            }
        }

        public string ItsChannelsString
        {
            get { return _itsChannelsString; }
            private set
            {
                if (value == _itsChannelsString) return;
                _itsChannelsString = value;
                RaisePropertyChanged(() => ItsChannelsString);
            }
        }

        public int ItsPacketCount
        {
            get { return _itsPacketCount; }
            set
            {
                if (value == _itsPacketCount) return;
                _itsPacketCount = value;
                RaisePropertyChanged(() => ItsPacketCount);
            }
        }

        public bool ItsFirstSessionSeenFlag
        {
            get { return _itsFirstSessionSeenFlag; }
            set
            {
                if (value == _itsFirstSessionSeenFlag) return;
                _itsFirstSessionSeenFlag = value;
                RaisePropertyChanged(() => ItsFirstSessionSeenFlag);
            }
        }

        public bool ItsHasNewBssidFlag
        {
            get { return _itsHasNewBssidFlag; }
            set
            {
                if (value == _itsHasNewBssidFlag) return;
                _itsHasNewBssidFlag = value;
                RaisePropertyChanged(() => ItsHasNewBssidFlag);
            }
        }

        public int ItsTotalClientCount
        {
            get { return _itsTotalClientCount; }
            set
            {
                if (value == _itsTotalClientCount) return;
                _itsTotalClientCount = value;
                RaisePropertyChanged(() => ItsTotalClientCount);
            }
        }

        public int? ItsMaxRssi
        {
            get { return _itsMaxRssi; }
            set
            {
                if (value == _itsMaxRssi) return;
                _itsMaxRssi = value;
                RaisePropertyChanged(() => ItsMaxRssi);
            }
        }

        public int? ItsSecondMaxRssi
        {
            get { return _itsSecondMaxRssi; }
            set
            {
                if (value == _itsSecondMaxRssi) return;
                _itsSecondMaxRssi = value;
                RaisePropertyChanged(() => ItsSecondMaxRssi);
            }
        }

        public int? ItsMaxTwoFourGhzRssi
        {
            get
            {
                return _itsMaxTwoFourGhzRssi;
            }
            set
            {
                if (value == _itsMaxTwoFourGhzRssi) return;
                _itsMaxTwoFourGhzRssi = value;
                RaisePropertyChanged(() => ItsMaxTwoFourGhzRssi);
            }
        }

        public int? ItsMaxFiveGhzRssi
        {
            get { return _itsMaxFiveGhzRssi; }
            set
            {
                if (value == _itsMaxFiveGhzRssi) return;
                _itsMaxFiveGhzRssi = value;
                RaisePropertyChanged(() => ItsMaxFiveGhzRssi);
            }
        }

        public int? ItsMaxSixGhzRssi
        {
            get { return _itsMaxSixGhzRssi; }
            set
            {
                if (value == _itsMaxSixGhzRssi) return;
                _itsMaxSixGhzRssi = value;
                RaisePropertyChanged(() => ItsMaxSixGhzRssi);
            }
        }

        public double ItsMaxAirTimePercentage
        {
            get { return _itsMaxAirTimePercentage; }
            set
            {
                // The difference must be below double.Epsilon, the smallest positive double, so in
                // effect only an exactly equal value is skipped.
                if (Math.Abs(value - _itsMaxAirTimePercentage) < double.Epsilon) return;
                _itsMaxAirTimePercentage = value;
                RaisePropertyChanged(() => ItsMaxAirTimePercentage);
            }
        }

        public WiFiEvents ItsClientActions
        {
            get { return _itsClientActions; }
            set
            {
                if (value == _itsClientActions) return;
                _itsClientActions = value;
                RaisePropertyChanged(() => ItsClientActions);
            }
        }

        public bool ItsConnectedFlag
        {
            get { return _itsConnectedFlag; }
            set
            {
                if (value == _itsConnectedFlag) return;
                _itsConnectedFlag = value;
                RaisePropertyChanged(() => ItsConnectedFlag);
            }
        }

        public DateTime ItsFirstSeenDateTime
        {
            get { return _itsFirstSeenDateTime; }
        }

        public DateTime ItsLastSeenDateTime
        {
            get { return _itsLastSeenDateTime; }
            set
            {
                if (value == _itsLastSeenDateTime) return;
                _itsLastSeenDateTime = value;
                // First seen is taken from the first last-seen value that gets through the
                // equality check. Because the field starts at DateTime.MinValue, assigning
                // MinValue returns early and never sets it.
                if (_itsFirstSeenDateTime == DateTime.MinValue) _itsFirstSeenDateTime = value;
                RaisePropertyChanged(() => ItsLastSeenDateTime);
            }
        }

        public TimeSpan ItsLastSeenTimeSpan
        {
            get { return _itsLastSeenTimeSpan; }
            set
            {
                if (value == _itsLastSeenTimeSpan) return;
                _itsLastSeenTimeSpan = value;
                RaisePropertyChanged(() => ItsLastSeenTimeSpan);
            }
        }

        public String ItsVendorsString
        {
            get
            {
                // Collects distinct vendor strings in dictionary enumeration order and joins them
                // with a bare comma. With no BSSIDs the result is an empty string.
                var manufacturerList = new List<string>();
                foreach (var bd in ItsBssidCollection.Values)
                {
                    if (!manufacturerList.Contains(bd.ItsVendor))
                        manufacturerList.Add(bd.ItsVendor);
                }
                return (manufacturerList.Count() > 0) ? String.Join(",", manufacturerList) : String.Empty;
            }
        }

        public bool ItsHiddenFlag
        {
            get { return _itsHiddenFlag; }
            set
            {
                if (value == _itsHiddenFlag) return;
                _itsHiddenFlag = value;
                RaisePropertyChanged(() => ItsHiddenFlag);
            }
        }

        #endregion

        #region Constructors
        public EssidDetails(String ssid)
        {
            _itsEssid = ssid;
            // ItsBasicRates is given a list here because AddBssid and GetBasicRateString use it
            // without a null check.
            ItsRssiBelowThresholdTime = DateTime.MinValue;
            ItsRssiExceededThresholdFlag = false;
            _itsSegmentLock = new Object();
            _itsDeviceMap = new Dictionary<string, int>();
            _itsAggregatePhyTypeInfo = new PhyTypeInfo();
            _itsClientCollection = new ConcurrentDictionary<ulong, IClientDetails>();
            _itsBssidCollection = new ConcurrentDictionary<ulong, IBssidDetails>();
            _itsTimeSegments = new Queue<DeviceTimeSegment>();
            _itsAggregateSecurityInfo = new SecurityInfo();
            _itsChannels = new SortedList<uint, ChannelInfo>();
            ItsBasicRates = new List<double>();
        }
        #endregion
        #region AddDeviceToSegment
        /// <summary>
        /// Reference-counts a device: the segment count rises only on a move from 0 to 1. Example:
        /// adding A twice gives A=2 with count 1. One remove gives A=1 and the count stays 1. A
        /// second remove gives A=0 and the count drops to 0. A null address is ignored.
        /// </summary>
        public void AddDeviceToSegment(IMacAddress macAddress)
        {
            if (macAddress == null) return;
            //If we haven't seen this device yet add it to the device map
            if (_itsDeviceMap.ContainsKey(macAddress.ToString()) == false)
            {
                _itsDeviceMap.Add(macAddress.ToString(), 0);
            }

            //A device that is new to the segment raises the device count
            if (_itsDeviceMap[macAddress.ToString()] == 0)
            {
                _itsSegmentDeviceCount++;
            }

            _itsDeviceMap[macAddress.ToString()] = _itsDeviceMap[macAddress.ToString()] + 1;
        }
        #endregion

        #region RemoveDeviceFromSegment
        public void RemoveDeviceFromSegment(IMacAddress macAddress)
        {
            if (macAddress == null) return;
            // Unknown devices and those already at zero are ignored, so neither the per-MAC count
            // nor _itsSegmentDeviceCount can go below zero.
            if (_itsDeviceMap.ContainsKey(macAddress.ToString()) == false ||
                _itsDeviceMap[macAddress.ToString()] == 0)
            {
                return;
            }
            _itsDeviceMap[macAddress.ToString()] = _itsDeviceMap[macAddress.ToString()] - 1;
            if (_itsDeviceMap[macAddress.ToString()] == 0)
            {
                _itsSegmentDeviceCount--;
            }
        }
        #endregion
        #region AddBssid
        public void AddBssid(IBssidDetails bssidDetails)
        {
            // A BSSID whose key is already present returns here, so re-adding it does not merge
            // its rates or channel a second time.
            var bssidKey = bssidDetails.ItsMacAddress.OUITypeMAC;
            if (ItsBssidCollection.ContainsKey(bssidKey)) return;

            var basicRatesChanged = false;

            //Add the bssid to the essid
            ItsBssidCollection.TryAdd(bssidKey, bssidDetails);

            // The aggregates only grow: nothing in this class removes a PHY type, security method,
            // rate or channel.
            ItsAggregatePhyTypeInfo.AddPhyType(bssidDetails.ItsLastPacketPhyType);
            ItsAggregateSecurityInfo.AddSecurityMethod(bssidDetails.ItsSecurityType);

            //Update our basic rates
            foreach (var rate in bssidDetails.ItsBasicRateSet)
            {
                if (ItsBasicRates.Contains(rate) == false)
                {
                    ItsBasicRates.Add(rate);
                    basicRatesChanged = true;
                }
            }

            //A new channel changes the channels string
            if (!ItsChannels.ContainsKey(bssidDetails.ItsChannelInfo.ItsChannelNumber))
            {
                ItsChannels.Add(bssidDetails.ItsChannelInfo.ItsChannelNumber, bssidDetails.ItsChannelInfo);
                ItsChannelsString = GetChannelsString();
            }

            //Update BasicRateString
            if (basicRatesChanged)
            {
                ItsBasicRatesString = GetBasicRateString();
            }
        }
        #endregion

        #region Update
        /// <summary>
        /// Call once per scan time. Each call recomputes the totals from scratch from every BSSID's
        /// current values, except the data rate, which only rises. It then records a time segment.
        /// </summary>
        public void Update(DateTime scanDateTime)
        {
            var clientCount = 0;
            var maxAirTimePercentage = 0.0;
            var packetCount = 0;
            var detailedActions = (WiFiEvents)0;
            var isConnected = false;
            var lastBssidSeenTime = DateTime.MinValue;
            _itsCurrentMaxRssi = null;
            _itsCurrentSecondMaxRssi = null;
            _itsCurrentMaxTwoFourGhzRssi = null;
            _itsCurrentMaxFiveGhzRssi = null;
            _itsCurrentMaxSixGhzRssi = null;
            // Set before the loop from the dictionary's Count. This is the only place in the class
            // that sets it.
            ItsBssCount = ItsBssidCollection.Count;

            foreach (var bssidDetails in ItsBssidCollection.Values)
            {
                UpdateBandRssi(bssidDetails);
                UpdateMaxRssi(bssidDetails);

                if (bssidDetails.ItsMaxDataRate > ItsMaxDataRate)
                    ItsMaxDataRate = bssidDetails.ItsMaxDataRate;

                if (maxAirTimePercentage < bssidDetails.ItsMaxAirTimePercentage)
                    maxAirTimePercentage = bssidDetails.ItsMaxAirTimePercentage;

                if (bssidDetails.ItsConnectedFlag)
                    isConnected = true;

                bssidDetails.ItsLastSeenTimeSpan = scanDateTime - bssidDetails.ItsLastSeenDateTime;

                if (bssidDetails.ItsLastSeenDateTime > lastBssidSeenTime)
                {
                    lastBssidSeenTime = bssidDetails.ItsLastSeenDateTime;
                }

                // Clients are added by key the first time a BSSID reports them and are never
                // replaced or removed. A client whose last-seen time is still MinValue keeps its
                // old time span.
                foreach (var client in bssidDetails.ItsClientCollection.Values)
                {
                    if (!ItsClientCollection.ContainsKey(client.ItsMacAddress.OUITypeMAC))
                    {
                        ItsClientCollection.TryAdd(client.ItsMacAddress.OUITypeMAC, client);
                    }

                    if (client.ItsLastSeenDateTime > DateTime.MinValue)
                    {
                        client.ItsLastSeenTimeSpan = scanDateTime - client.ItsLastSeenDateTime;
                    }
                }

                packetCount += bssidDetails.ItsPacketCount;
                detailedActions = detailedActions | bssidDetails.ItsMaxDataRateWiFiEvent;
                // The total sums each BSSID's ItsClientCount rather than counting
                // ItsClientCollection, so the two figures can differ.
                clientCount += bssidDetails.ItsClientCount;
            }

            ItsPacketCount = packetCount;
            ItsTotalClientCount = clientCount;
            // The band maxima are assigned straight from this scan and can become null. Only the
            // overall and second maxima below get a hold period.
            ItsMaxTwoFourGhzRssi = _itsCurrentMaxTwoFourGhzRssi;
            ItsMaxFiveGhzRssi = _itsCurrentMaxFiveGhzRssi;
            ItsMaxSixGhzRssi = _itsCurrentMaxSixGhzRssi;
            ItsMaxAirTimePercentage = maxAirTimePercentage;
            ItsClientActions = detailedActions;
            ItsConnectedFlag = isConnected;
            ItsLastSeenDateTime = lastBssidSeenTime;
            ItsLastSeenTimeSpan = scanDateTime - ItsLastSeenDateTime;
            ItsChannelsString = GetChannelsString();

            //Without a new value the last one is kept for a short while
            if (_itsCurrentMaxRssi.HasValue || (scanDateTime - _itsMaxRssiUpdateTime).TotalSeconds > 2)
            {
                ItsMaxRssi = _itsCurrentMaxRssi;
                _itsMaxRssiUpdateTime = scanDateTime;
            }

            if (_itsCurrentSecondMaxRssi.HasValue || (scanDateTime - _itsSecondMaxRssiUpdateTime).TotalSeconds > 2)
            {
                ItsSecondMaxRssi = _itsCurrentSecondMaxRssi;
                _itsSecondMaxRssiUpdateTime = scanDateTime;
            }

            //Add another device time segment
            var timeSegment = new DeviceTimeSegment
            {
                ItsLastTimeSegment = scanDateTime,
                ItsMaxRssi = ItsMaxRssi,
                ItsClientCount = ItsTotalClientCount,
                ItsDeviceCount = _itsSegmentDeviceCount
            };

            lock (_itsSegmentLock)
            {
                // A segment is skipped when its timestamp equals the newest queued one, so a
                // repeated Update for the same scan time keeps the first segment.
                // TrimTimeSegmentCollection relies on segments being queued in time order.
                if (_itsTimeSegments.Count == 0 || _itsTimeSegments.Last().ItsLastTimeSegment != timeSegment.ItsLastTimeSegment)
                {
                    _itsTimeSegments.Enqueue(timeSegment);
                }
            }
        }
        #endregion

        #region UpdateRssi
        /// <summary>
        /// The band comes from each BSSID's ChannelInfo. A BSSID in any other band still counts
        /// toward the overall maximum through UpdateMaxRssi.
        /// </summary>
        private void UpdateBandRssi(IBssidDetails bd)
        {
            var band = bd.ItsChannelInfo.ItsBand;

            if (band == ChannelBand.TwoFourGhz)
            {
                _itsCurrentMaxTwoFourGhzRssi = GetMaxRssi(bd, _itsCurrentMaxTwoFourGhzRssi);
            }

            if (band == ChannelBand.FiveGhz)
            {
                _itsCurrentMaxFiveGhzRssi = GetMaxRssi(bd, _itsCurrentMaxFiveGhzRssi);
            }

            if (band == ChannelBand.SixGhz)
            {
                _itsCurrentMaxSixGhzRssi = GetMaxRssi(bd, _itsCurrentMaxSixGhzRssi);
            }
        }

        /// <summary>
        /// Returns the larger of the running maximum and this BSSID's RSSI; a missing RSSI leaves
        /// the maximum as it is. Example: current -70 and RSSI -60 give -60.
        /// </summary>
        private int? GetMaxRssi(IBssidDetails bd, int? currentMax)
        {
            var rssi = bd.ItsRssi;
            if (!rssi.HasValue) return currentMax;

            return currentMax.HasValue ? Math.Max(currentMax.Value, rssi.Value) : rssi;
        }

        /// <summary>
        /// Keeps the top two RSSIs across BSSIDs. Example for -50, -40, -45: first max=-50; then
        /// max=-40, second=-50; then -45 beats only the second, so second=-45. A value equal to the
        /// max falls through and can fill the second slot.
        /// </summary>
        private void UpdateMaxRssi(IBssidDetails bd)
        {
            var rssi = bd.ItsRssi;
            if (!rssi.HasValue) return;

            if (!_itsCurrentMaxRssi.HasValue || rssi > _itsCurrentMaxRssi)
            {
                _itsCurrentSecondMaxRssi = _itsCurrentMaxRssi;
                _itsCurrentMaxRssi = rssi;
                return;
            }

            if (!_itsCurrentSecondMaxRssi.HasValue || rssi > _itsCurrentSecondMaxRssi)
            {
                _itsCurrentSecondMaxRssi = rssi;
            }
        }
        #endregion
        #region TrimTimeSegmentCollection
        /// <summary>
        /// Dequeues from the front while the oldest segment is at or before the trim time. It stops
        /// at the first later one, so segments queued out of order would not be reached.
        /// </summary>
        public void TrimTimeSegmentCollection(DateTime trimDateTime)
        {
            lock (_itsSegmentLock)
            {
                while (_itsTimeSegments.Count > 0 &&
                   _itsTimeSegments.First().ItsLastTimeSegment <= trimDateTime)
                {
                    var dts = _itsTimeSegments.Dequeue();
                }
            }
        }
        #endregion
        #region GetAllTimeSegments
        /// <summary>
        /// Copies the queue into a new list under the lock, so the caller can walk it while Update
        /// keeps enqueuing.
        /// </summary>
        public List<DeviceTimeSegment> GetAllTimeSegments()
        {
            lock (_itsSegmentLock)
            {
                return (_itsTimeSegments.ToList());
            }
        }
        #endregion
        #region UpdateValuesOnTimeRangeChanged
        /// <summary>
        /// Runs the same per-BSSID recompute as Update, with these differences. It adds no clients
        /// to ItsClientCollection and does not update ItsBssCount or the channels string. It
        /// applies no 2-second hold to ItsMaxRssi and leaves ItsSecondMaxRssi unassigned. It
        /// enqueues no time segment.
        /// </summary>
        public void UpdateValuesOnTimeRangeChanged(DateTime referenceTime)
        {
            var clientCount = 0;
            var maxAirTime = 0.0;
            var packetCount = 0;
            var isConnected = false;
            var lastBssidSeenTime = DateTime.MinValue;
            _itsCurrentMaxRssi = null;
            _itsCurrentMaxTwoFourGhzRssi = null;
            _itsCurrentMaxFiveGhzRssi = null;
            _itsCurrentMaxSixGhzRssi = null;
            _itsCurrentSecondMaxRssi = null;

            foreach (var bd in ItsBssidCollection.Values)
            {
                UpdateBandRssi(bd);
                UpdateMaxRssi(bd);

                if (bd.ItsMaxDataRate > ItsMaxDataRate)
                    ItsMaxDataRate = bd.ItsMaxDataRate;

                if (bd.ItsMaxAirTimePercentage > maxAirTime)
                    maxAirTime = bd.ItsMaxAirTimePercentage;

                if (bd.ItsConnectedFlag)
                    isConnected = true;

                // Time spans are measured from referenceTime instead of a scan time, so they show
                // ages relative to the selected range.
                bd.ItsLastSeenTimeSpan = referenceTime - bd.ItsLastSeenDateTime;

                if (bd.ItsLastSeenDateTime > lastBssidSeenTime)
                    lastBssidSeenTime = bd.ItsLastSeenDateTime;

                foreach (var client in bd.ItsClientCollection.Values)
                {
                    if (client.ItsLastSeenDateTime > DateTime.MinValue)
                    {
                        client.ItsLastSeenTimeSpan = referenceTime - client.ItsLastSeenDateTime;
                    }
                }

                packetCount += bd.ItsPacketCount;
                clientCount += bd.ItsClientCount;
            }

            ItsPacketCount = packetCount;
            ItsTotalClientCount = clientCount;
            ItsMaxRssi = _itsCurrentMaxRssi;
            ItsMaxTwoFourGhzRssi = _itsCurrentMaxTwoFourGhzRssi;
            ItsMaxFiveGhzRssi = _itsCurrentMaxFiveGhzRssi;
            ItsMaxSixGhzRssi = _itsCurrentMaxSixGhzRssi;
            ItsMaxAirTimePercentage = maxAirTime;
            ItsConnectedFlag = isConnected;
            ItsLastSeenDateTime = lastBssidSeenTime;
            ItsLastSeenTimeSpan = referenceTime - ItsLastSeenDateTime;
            UpdateAggregateWiFiEvents();
        }
        #endregion
        #region UpdateAggregateWiFiEvents
        /// <summary>
        /// ORs each BSSID's ItsMaxDataRateWiFiEvent flags together, as Update does inline. With no
        /// BSSIDs the result is zero.
        /// </summary>
        private void UpdateAggregateWiFiEvents()
        {
            var newActions = (WiFiEvents)0;

            foreach (var bd in ItsBssidCollection.Values)
            {
                newActions = newActions | bd.ItsMaxDataRateWiFiEvent;
            }

            ItsClientActions = newActions;
        }
        #endregion

        /// <summary>
        /// Joins each channel's ToString with ", " in ascending channel-number order and skips null
        /// entries. With no channels the result is an empty string.
        /// </summary>
        private string GetChannelsString()
        {
            var sb = new StringBuilder();

            var orderedChannels = _itsChannels.Values.ToList();

            foreach (var chan in orderedChannels)
            {
                if (chan == null) continue;
                if (sb.Length > 0)
                {
                    sb.Append(", ");
                }
                sb.Append(chan.ToString());
            }

            return (sb.ToString());
        }

        private string GetBasicRateString()
        {
            // Sorts ItsBasicRates in place, so the list a caller sees from ItsBasicRates is
            // reordered too.
            ItsBasicRates.Sort();
            return "Basic Rates: " + String.Join(", ", ItsBasicRates);
        }

        /// <summary>
        /// Example: SSID "Lab" after an Update with three BSSIDs gives "Lab - 3 BSSIDs". Before the
        /// first Update the count shows 0.
        /// </summary>
        public override String ToString()
        {
            return (String.Format("{0} - {1} BSSIDs", ItsSsid, ItsBssCount));
        }
    }
}
