using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// The Channel Details are the information for each discrete channel a WiFi scanner processes.  The primary channel
    /// serves as the base, with 40 and 80 MHz wide channels defined as foreign channel numbers.  Each ChannelDetails
    /// object keeps a queue of time segments from which the air time of the channel is calculated.
    /// </summary>
    public partial class ChannelDetails : NotificationObject
    {
        /// <summary>
        /// Guards the current segment while packets are added and while it is finalized and
        /// replaced.
        /// </summary>
        private readonly object itsPacketProcessingLockObj;

        /// <summary>
        /// Lock object for the air time accumulators
        /// </summary>
        private readonly object itsAirTimeLockObj;

        /// <summary>
        /// Lock object for the queue of channel time segments
        /// </summary>
        private readonly object itsAirTimeSegListLockObj;

        /// <summary>
        /// Segment currently collecting packets
        /// </summary>
        private ChannelTimeSegment itsCurrentChannelTimeSegment;

        /// <summary>
        /// Most recently finalized segment
        /// </summary>
        private ChannelTimeSegment itsLastChannelTimeSegment;

        /// <summary>
        /// Finalized segments, oldest first
        /// </summary>
        private Queue<ChannelTimeSegment> itsTimeSegments;

        /// <summary>
        /// Start of the time window currently summed in the air time accumulators
        /// </summary>
        private DateTime itsAirTimeWindowStart;

        /// <summary>
        /// Time span selected by the user for the statistics
        /// </summary>
        private TimeSpan itsUserSelectedTimeSpan;

        /// <summary>
        /// Accumulated air time of the segments in the window
        /// </summary>
        private TimeSpan itsAirTimeCollector;

        /// <summary>
        /// Accumulated duration of the segments in the window
        /// </summary>
        private TimeSpan itsAirTimeIterator;

        /// <summary>
        /// Notification Constructor
        /// </summary> 
        public ChannelDetails(uint channel)
        {
            itsChannelNumber = channel;

            //Validity of the channel in the current Regulatory Domain
            itsIsValidInRegionFlag = false;

            // DateTime.MinValue marks that no threshold crossing and no window start have been
            // recorded yet.
            itsAirtimeExceededThresholdTime = DateTime.MinValue;
            itsAirTimeWindowStart = DateTime.MinValue;

            // A segment exists from construction on, so packets can be collected before the first
            // finalization.
            itsCurrentChannelTimeSegment = new ChannelTimeSegment();

            // lock object for packet processing
            itsPacketProcessingLockObj = new object();

            // time segment queue
            itsTimeSegments = new Queue<ChannelTimeSegment>();

            // lock object for the time segment queue
            itsAirTimeSegListLockObj = new object();

            // lock object for the air time accumulators
            itsAirTimeLockObj = new object();
        }

        /// <summary>
        /// Constructor with frequency information
        /// </summary>
        public ChannelDetails(uint channel, float centerFreqMhz, float widthMhz) : this(channel)
        {
            itsCenterFreqMhz = centerFreqMhz;
            // The edges are symmetric around the center. For example, a 2437 MHz center with a 20
            // MHz width gives 2427 to 2447 MHz.
            itsMinFreqMhz = centerFreqMhz - widthMhz / 2;
            itsMaxFreqMhz = centerFreqMhz + widthMhz / 2;
        }

        /// <summary>
        /// Additional Constructor
        /// </summary>
        public ChannelDetails(uint channel, int fortyChannel, int eightyChannel, float centerFreqMhz, float widthMhz) : this(channel, centerFreqMhz, widthMhz)
        {
            its40MhzChannel = fortyChannel;
            its80MhzChannel = eightyChannel;
        }

        /// <summary>
        /// Identifier of this channel 20Mhz channel
        /// </summary>
        private uint itsChannelNumber;
        /// <summary>
        /// The identifier of the channel, based on the primary channel
        /// </summary>
        public uint ItsChannelNumber
        {
            get { return itsChannelNumber; }
            set
            {
                if (value == itsChannelNumber)
                    return;

                itsChannelNumber = value;
                RaisePropertyChanged(() => ItsChannelNumber);
            }
        }

        /// <summary>
        /// Validity of the channel in the current Regulatory Domain
        /// </summary>
        private bool itsIsValidInRegionFlag;
        /// <summary>
        /// Validity of the channel in the current Regulatory Domain
        /// </summary>
        public bool ItsValidInRegionFlag
        {
            get { return itsIsValidInRegionFlag; }
            set { itsIsValidInRegionFlag = value; }
        }

        /// <summary>
        /// Count of non-beacon frames
        /// </summary>
        private int itsNonBeaconPacketsCount;
        /// <summary>
        /// Count of non-beacon frames
        /// </summary>
        public int ItsNonBeaconPacketCount
        {
            get { return itsNonBeaconPacketsCount; }
            set
            {
                if (value == itsNonBeaconPacketsCount)
                    return;

                itsNonBeaconPacketsCount = value;
                RaisePropertyChanged(() => ItsNonBeaconPacketCount);
            }
        }

        /// <summary>
        /// Number of Unique BSSides on this Channel
        /// </summary>
        private int itsNumberOfBssid;
        /// <summary>
        /// Number of Unique BSSides on this Channel
        /// </summary>
        public int ItsBssidCount
        {
            get { return itsNumberOfBssid; }
            set
            {
                if (value == itsNumberOfBssid)
                    return;

                itsNumberOfBssid = value;
                RaisePropertyChanged(() => ItsBssidCount);
            }
        }

        /// <summary>
        /// Number of non-BSSID Clients count on this Channel
        /// </summary>
        private int itsClientCount;
        /// <summary>
        /// Number of non-BSSID Clients count on this Channel
        /// </summary>
        public int ItsClientCount
        {
            get { return itsClientCount; }
            set
            {
                if (value == itsClientCount)
                    return;

                itsClientCount = value;
                RaisePropertyChanged(() => ItsClientCount);
            }
        }


        // scanning flag
        private bool itsIsScanningFlag;
        /// <summary>
        /// Determines if the WiFi scanner is actively operating on this channel
        /// </summary>
        public bool ItsIsScanningFlag
        {
            get { return itsIsScanningFlag; }
            set
            {
                if (value == itsIsScanningFlag)
                    return;

                itsIsScanningFlag = value;
                RaisePropertyChanged(() => ItsIsScanningFlag);
            }
        }

        /// <summary>
        /// For 20Mhz channels holds the related 80Mhz channel if present
        /// </summary>
        private int its80MhzChannel;
        /// <summary>
        /// For 20Mhz channels holds the related 80Mhz channel if present
        /// </summary>
        public int Its80MhzChannel
        {
            get { return its80MhzChannel; }
            set
            {
                its80MhzChannel = value;
            }
        }

        /// <summary>
        /// For 20Mhz channels holds the related 40Mhz channel if present
        /// </summary>
        private int its40MhzChannel;
        /// <summary>
        /// For 20Mhz channels holds the related 40Mhz channel if present
        /// </summary>
        public int Its40MhzChannel
        {
            get { return its40MhzChannel; }
            set
            {
                its40MhzChannel = value;
            }
        }

        /// <summary>
        /// Air Time share of the channel, used for rendering and for analyzing threshold
        /// </summary>
        private double itsAirTimePercentage;
        /// <summary>
        /// Air Time share of the channel, used for rendering and for analyzing threshold.
        /// Small changes are ignored to avoid frequent property notifications.
        /// </summary>
        public double ItsAirTimePercentage
        {
            get { return itsAirTimePercentage; }
            set
            {
                // Because the value is a ratio, any change smaller than 0.01 (one percentage
                // point) is dropped, and the old value is kept with no notification.
                if (Math.Abs(value - itsAirTimePercentage) < .01)
                    return;

                itsAirTimePercentage = value;
                RaisePropertyChanged(() => ItsAirTimePercentage);
            }
        }

        /// <summary>
        /// Accumulated air time of the channel
        /// </summary>
        private double itsAirTime;
        /// <summary>
        /// Accumulated air time of the channel
        /// </summary>
        public double ItsAirTime
        {
            get { return itsAirTime; }
            set
            {
                itsAirTime = value;
            }
        }

        private float itsCenterFreqMhz;
        /// <summary>
        /// Center Frequency in MHz of the channel
        /// </summary>
        public float ItsCenterFreqMhz
        {
            get { return itsCenterFreqMhz; }
            set
            {
                itsCenterFreqMhz = value;
            }
        }
        private float itsMinFreqMhz;
        /// <summary>
        /// Min Frequency in MHz
        /// </summary>
        public float ItsMinFreqMhz
        {
            get { return itsMinFreqMhz; }
            set
            {
                itsMinFreqMhz = value;
            }
        }

        private float itsMaxFreqMhz;
        /// <summary>
        /// Max Frequency in MHz
        /// </summary>
        public float ItsMaxFreqMhz
        {
            get { return itsMaxFreqMhz; }
            set
            {
                itsMaxFreqMhz = value;
            }
        }

        /// <summary>
        /// RSSI Level of the loudest network on the channel
        /// </summary>
        private Int32? itsMaxRssi;
        /// <summary>
        /// RSSI Level of the loudest network on the channel
        /// </summary>
        public Int32? ItsMaxRssi
        {
            get { return itsMaxRssi; }
            set
            {
                // Setting null while the value is already null still raises a notification,
                // because the early return needs a stored value.
                if (itsMaxRssi.HasValue && itsMaxRssi == value)
                    return;

                itsMaxRssi = value;
                RaisePropertyChanged(() => ItsMaxRssi);
            }
        }

        /// <summary>
        /// SSID (String) of the loudest Bssid, this property creates a dependency with the loudest bssid
        /// so a change in the loudest Bssid notifies subscribers
        /// </summary>
        public String ItsLoudestSsid => ItsLoudestBssid?.ItsBssSsid;

        /// <summary>
        /// BSSID of the loudest network on the channel
        /// </summary>
        private IBssidDetails itsLoudestBssid;
        /// <summary>
        /// BSSID of the loudest network on the channel
        /// </summary>
        public IBssidDetails ItsLoudestBssid
        {
            get { return itsLoudestBssid; }
            set
            {
                // Reference comparison: a different object with the same BSSID counts as a change
                // and raises both notifications.
                if (value == itsLoudestBssid)
                    return;
                itsLoudestBssid = value;

                RaisePropertyChanged(() => ItsLoudestBssid);
                // ItsLoudestSsid is derived from ItsLoudestBssid, so it has to be notified here
                // for bound views to refresh.
                RaisePropertyChanged(() => ItsLoudestSsid);
            }
        }

        // logging variables
        public Double? ItsMaxAirTimePercentage
        {
            get { return itsMaxAirTimePercentage; }
            set
            {
                if (itsMaxAirTimePercentage.HasValue && itsMaxAirTimePercentage == value)
                    return;

                itsMaxAirTimePercentage = value;
                RaisePropertyChanged(() => ItsMaxAirTimePercentage);
            }
        }
        private Double? itsMaxAirTimePercentage;

        public IBssidDetails ItsMaxAirTimeBssid
        {
            get
            {
                return itsMaxAirTimeBssid;
            }
            set
            {
                if (value == itsMaxAirTimeBssid)
                    return;
                itsMaxAirTimeBssid = value;

                RaisePropertyChanged(() => ItsMaxAirTimeBssid);
                RaisePropertyChanged(() => ItsMaxAirTimeSsid);
            }
        }
        private IBssidDetails itsMaxAirTimeBssid;

        /// <summary>
        /// SSID (String) of the Bssid representing max air time percentage
        /// </summary>
        public String ItsMaxAirTimeSsid => ItsMaxAirTimeBssid?.ItsBssSsid;

        /// <summary>
        /// Null is undefined, 0% to 100% is valid
        /// </summary>
        private Double? itsSpectrumUtilization;
        /// <summary>
        /// Spectrum utilization of the channel, null when undefined
        /// </summary>
        public Double? ItsSpectrumUtilization
        {
            get { return itsSpectrumUtilization; }
            set
            {
                // Every assignment raises a notification, even when the value is the same.
                itsSpectrumUtilization = value;
                RaisePropertyChanged(() => ItsSpectrumUtilization);
            }
        }

        /// <summary>
        /// Flag indicating that an Non-ERP present beacon was detected on the channel
        /// </summary>
        private Boolean itsNonErpPresentFlag;
        /// <summary>
        /// Flag indicating that an Non-ERP present beacon was detected on the channel
        /// </summary>
        public Boolean ItsNonErpPresentFlag
        {
            get { return itsNonErpPresentFlag; }
            set
            {
                if (value == itsNonErpPresentFlag)
                    return;

                itsNonErpPresentFlag = value;
                RaisePropertyChanged(() => ItsNonErpPresentFlag);
                // The display string depends on the flag, so both are notified together.
                RaisePropertyChanged(() => ItsNonErpPresentString);
            }
        }

        /// <summary>
        /// Return a string version (YES/empty) of the Flag indicating that an Non-ERP present beacon was detected on the channel
        /// INTENDED ONLY FOR GUI DISPLAY!!!
        /// </summary>
        public String ItsNonErpPresentString => ItsNonErpPresentFlag ? "YES" : string.Empty;

        private Boolean itsBeaconDetectedFlag;
        /// <summary>
        /// Flag indicating an wireless beacon was detected on the channel, which usually corresponds to an access point or similar
        /// </summary>
        public Boolean ItsBeaconDetectedFlag
        {
            get { return itsBeaconDetectedFlag; }
            set
            {
                if (value == itsBeaconDetectedFlag)
                    return;

                itsBeaconDetectedFlag = value;
                RaisePropertyChanged(() => ItsBeaconDetectedFlag);
            }
        }

        /// <summary>
        /// Time this channel most recently exceeded threshold, if it does so in a given test pass
        /// </summary>
        private DateTime itsAirtimeExceededThresholdTime;
        /// <summary>
        /// Time this channel most recently exceeded threshold, if it does so in a given test pass
        /// </summary>
        public DateTime ItsAirtimeExceededThresholdTime
        {
            get { return itsAirtimeExceededThresholdTime; }
            set { itsAirtimeExceededThresholdTime = value; }
        }

        /// <summary>
        /// Return the WiFi band (2.4GHz/5GHz) for this channel based on the stored center frequency
        /// </summary>
        public ChannelBand ItsWifiBand
        {
            get
            {
                // first check for 2.4 GHz
                float _24ghzMin = 2400;
                float _24ghzMax = 2500;
                // The frequency is checked first. A channel built without frequencies has a center
                // of 0 and falls through to the channel-number test, where channels up to 196
                // count as 5 GHz.
                if (this.ItsCenterFreqMhz >= _24ghzMin && this.ItsCenterFreqMhz < _24ghzMax)
                    return ChannelBand._2400;

                // next try for 5 GHz
                if (this.ItsChannelNumber <= 196)
                    return ChannelBand._5000;

                return ChannelBand._none;
            }
        }

        //=====================================
        // RF AIR TIME ALGORITHM
        //=====================================

        //--------- Begin Methods ------------
        #region Methods

        /// <summary>
        /// Returns the queued time segments that end between the given times
        /// </summary>
        /// <returns></returns>
        public List<ChannelTimeSegment> GetChannelTimeSegmentsBetweenTime(DateTime startTime, DateTime endTime)
        {
            List<ChannelTimeSegment> listToReturn = new List<ChannelTimeSegment>();
            
            lock (itsAirTimeSegListLockObj)
            {
                // Add all the time interval segments
                foreach (ChannelTimeSegment timeSegmentObject in itsTimeSegments)
                {
                    // segments are queued in time order, so stop at the first one past the end
                    if (timeSegmentObject.ItsEndTime > endTime)
                        break;

                    // Both bounds are inclusive, so a segment ending exactly at startTime or at
                    // endTime is included.
                    if (timeSegmentObject.ItsEndTime >= startTime)
                    {
                        listToReturn.Add(timeSegmentObject);
                    }
                }
            }

            return listToReturn;
        }

        /// <summary>
        /// Adds the packet metadata to the segment currently collecting packets.
        /// </summary>
        /// <param name="packet"></param>
        public void ProcessPacket(PacketMetaData packet)
        {
            lock (this.itsPacketProcessingLockObj)
            {
                // add this packet to our packet buffer for current time segment
                this.itsCurrentChannelTimeSegment?.AddPacket(packet);
            }
        }

        /// <summary>
        /// A timer thread is running to call FinalizeAirtimeSegment several times per second.
        /// Finalizes the current segment, queues it and updates the air time statistics.
        /// </summary>
        public ChannelTimeSegment FinalizeAirtimeSegment(DateTime startTime, TimeSpan scanTimeSpan, bool removeOlderSegmentFlag)
        {
            ChannelTimeSegment returnSegment = null;

            // first of all lets finalize the segment
            lock (this.itsPacketProcessingLockObj)
            {
                // The times are stamped at finalization, not at creation, so a segment covers
                // whatever period the timer reports.
                this.itsCurrentChannelTimeSegment.ItsStartTime = startTime;

                this.itsCurrentChannelTimeSegment.ItsSegmentTimeSpan = scanTimeSpan;

                // copy the reference to the segment
                returnSegment = this.itsCurrentChannelTimeSegment;

                // The swap to a new segment happens under the packet lock, so a concurrent
                // ProcessPacket lands either in the finalized segment or in the fresh one, never
                // in between.
                this.EnqueueCurrentSegment();
            }

            // add the finalized segment to the air time accumulators
            this.WeldTimeSegment(this.itsLastChannelTimeSegment);

            // remove any segments older than the selected time span
            if (removeOlderSegmentFlag)
            {
                // Without thinning, the accumulators keep growing with every finalized segment,
                // and the percentage covers all history rather than the selected span.
                this.thinEndTimeHistory();
            }

            this.ItsAirTime = this.itsAirTimeCollector.TotalMilliseconds;
            // ItsAirTime and the segment durations are both in milliseconds, so this is a ratio
            // from 0 to 1, not 0 to 100. For example, 30 ms of air time over 120 ms of segments
            // gives 0.25. When no segment duration has been summed yet, the guard yields 0 instead
            // of dividing by zero.
            this.ItsAirTimePercentage = this.itsAirTimeIterator.TotalMilliseconds > 0 ? this.ItsAirTime / this.itsAirTimeIterator.TotalMilliseconds : 0;

            return returnSegment;
        }

        /// <summary>
        /// Weld a channel-time segment into the air time accumulators of this ChannelDetails
        /// Returns if input ChannelTimeSegment is null
        /// </summary>
        /// <param name="seg"></param>
        private void WeldTimeSegment(ChannelTimeSegment seg)
        {
            if (seg == null) return;

            lock (this.itsAirTimeLockObj)
            {
                this.itsAirTimeCollector = this.itsAirTimeCollector.Add(seg.ItsAirTimeSpan);
                this.itsAirTimeIterator = this.itsAirTimeIterator.Add(seg.ItsSegmentTimeSpan);
                // The setter raises a property notification while the air time lock is held.
                this.ItsNonBeaconPacketCount = this.ItsNonBeaconPacketCount + seg.ItsNonBeaconPacketCount;
            }
        }

        /// <summary>
        /// Queues the current segment unless it is already the newest one, and starts a new current segment.
        /// </summary>
        private void EnqueueCurrentSegment()
        {
            lock (this.itsAirTimeSegListLockObj)
            {
                // A segment whose end time equals the newest queued one is not queued again. It
                // still becomes the last segment and is still added to the accumulators by the
                // caller.
                if (this.itsTimeSegments.Count == 0 || this.itsTimeSegments.Last().ItsEndTime != this.itsCurrentChannelTimeSegment.ItsEndTime)
                {
                    this.itsTimeSegments.Enqueue(this.itsCurrentChannelTimeSegment);
                }
            }

            this.itsLastChannelTimeSegment = this.itsCurrentChannelTimeSegment;
            this.itsCurrentChannelTimeSegment = new ChannelTimeSegment();
        }

        /// <summary>
        /// Used in FinalizeAirtimeSegment. Removes the segments that fell out of the selected time span
        /// from the queue and subtracts them from the air time accumulators.
        /// </summary>
        private void thinEndTimeHistory()
        {
            DateTime lastEndTime = this.itsLastChannelTimeSegment.ItsEndTime;
            List<ChannelTimeSegment> expiredSegments = new List<ChannelTimeSegment>();
            // The window is the user span back from the end of the newest finalized segment. For
            // example, a 5 s span with an end at 12:00:10 gives a window start of 12:00:05.
            DateTime windowStart = lastEndTime.AddTicks(-this.itsUserSelectedTimeSpan.Ticks);

            lock (this.itsAirTimeSegListLockObj)
            {
                // Segments ending before the new window start are taken out, oldest first. Only
                // those ending on or after the previous window start are subtracted; older ones
                // were not in the accumulators and are just dropped.
                while (this.itsTimeSegments.Count > 0
                    && this.itsTimeSegments.Peek().ItsEndTime < windowStart)
                {
                    ChannelTimeSegment queuedSegment = this.itsTimeSegments.Dequeue();
                    if (queuedSegment.ItsEndTime >= this.itsAirTimeWindowStart)
                        expiredSegments.Add(queuedSegment);
                }
            }

            // This is recorded even when nothing expired, so the next call's lower bound moves
            // forward with every finalization.
            this.itsAirTimeWindowStart = windowStart;

            if (expiredSegments.Count == 0)
                return;

            lock (this.itsAirTimeLockObj)
            {
                foreach (ChannelTimeSegment segment in expiredSegments)
                {
                    // subtract out the air time from this segment
                    this.itsAirTimeCollector = this.itsAirTimeCollector.Subtract(segment.ItsAirTimeSpan);
                    this.itsAirTimeIterator = this.itsAirTimeIterator.Subtract(segment.ItsSegmentTimeSpan);
                    // The count goes down by exactly what WeldTimeSegment added for the same
                    // segment. It can go negative if a segment is subtracted that was never added.
                    this.ItsNonBeaconPacketCount = this.ItsNonBeaconPacketCount - segment.ItsNonBeaconPacketCount;
                }
            }
        }

        /// <summary>
        /// Removes the segments that ended before the given time
        /// </summary>
        /// <param name="trimDateTime"></param>
        public void TrimTimeSegmentCollection(DateTime trimDateTime)
        {
            lock (this.itsAirTimeSegListLockObj)
            {
                // This drops old segments from the queue only. The air time accumulators and the
                // packet count are not adjusted.
                while (this.itsTimeSegments.Count > 0 && this.itsTimeSegments.First().ItsEndTime < trimDateTime)
                {
                    this.itsTimeSegments.Dequeue();
                }
            }
        }

        /// <summary>
        /// Determines the channel air time for the selected duration. Grabs all the time segments between
        /// the start and end to gather calculations on air time.
        /// </summary>
        /// <param name="startTime">Start of the time range for the segments</param>
        /// <param name="endTime">End of the time range for the segments</param>
        public void UpdateChannelStatsBasedOnTimeRange(DateTime startTime, DateTime endTime)
        {
            List<ChannelTimeSegment> channelSegments = GetChannelTimeSegmentsBetweenTime(startTime, endTime);

            // FirstOrDefault yields the earliest segment in the range, or null when the range is
            // empty. UpdateSelectedTimeSegments then uses its end time as the base of the window
            // start.
            this.itsLastChannelTimeSegment = channelSegments.FirstOrDefault();

            this.UpdateSelectedTimeSegments(channelSegments);
        }


        /// <summary>
        /// Set by user via GUI (combo box of time values for statistics such as air time).
        /// Recalculates the statistics for the segments within the new time span.
        /// </summary>
        /// <param name="timeSpan"></param>
        public void UpdateSelectedTimeSpan(TimeSpan timeSpan)
        {
            // set it
            this.itsUserSelectedTimeSpan = timeSpan;

            // Before any segment is finalized, only the span is stored. It takes effect at the
            // next thinning pass.
            if (this.itsLastChannelTimeSegment == null)
                return;

            DateTime lastEndTime = this.itsLastChannelTimeSegment.ItsEndTime;

            // Milliseconds are used here while thinning uses ticks, so sub-millisecond parts of
            // the span may round differently.
            DateTime startTime = lastEndTime.AddMilliseconds(-this.itsUserSelectedTimeSpan.TotalMilliseconds);
            DateTime endTime = this.itsLastChannelTimeSegment.ItsEndTime;

            UpdateSelectedTimeSegments(GetChannelTimeSegmentsBetweenTime(startTime, endTime));
        }

        /// <summary>
        /// Recalculates the air time accumulators from the given segments
        /// </summary>
        /// <param name="segments">collection of segments found within the selected time span</param>
        private void UpdateSelectedTimeSegments(List<ChannelTimeSegment> segments)
        {
            // An empty queue leaves the accumulators and the percentage unchanged, even when
            // segments were passed in.
            if (this.itsTimeSegments.Count == 0)
                return;

            int packetCount = 0;

            // Add the air time of each segment
            TimeSpan accumlateTimeSpan = TimeSpan.Zero;

            // Add the duration of each segment
            TimeSpan accumlateSegmentTimeSpan = TimeSpan.Zero;

            lock (this.itsAirTimeLockObj)
            {
                foreach (ChannelTimeSegment segment in segments)
                {
                    if (segment != null)
                    {
                        accumlateTimeSpan = accumlateTimeSpan.Add(segment.ItsAirTimeSpan);
                        accumlateSegmentTimeSpan = accumlateSegmentTimeSpan.Add(segment.ItsSegmentTimeSpan);
                        packetCount += segment.ItsNonBeaconPacketCount;
                    }
                }

                // update the global stats based upon the collection
                this.itsAirTimeCollector = accumlateTimeSpan;
                this.itsAirTimeIterator = accumlateSegmentTimeSpan;
                // This writes the field directly, so no ItsNonBeaconPacketCount notification is
                // raised here, unlike in WeldTimeSegment.
                this.itsNonBeaconPacketsCount = packetCount;

                // A null last segment sets the window start to DateTime.MinValue, so the next
                // thinning pass accepts every queued end time as its lower bound.
                this.itsAirTimeWindowStart = this.itsLastChannelTimeSegment == null
                    ? DateTime.MinValue
                    : this.itsLastChannelTimeSegment.ItsEndTime.AddTicks(-this.itsUserSelectedTimeSpan.Ticks);
            }

            // calculate the air time percent
            this.ItsAirTime = this.itsAirTimeCollector.TotalMilliseconds;
            this.ItsAirTimePercentage = this.itsAirTimeIterator.TotalMilliseconds > 0 ? this.ItsAirTime / this.itsAirTimeIterator.TotalMilliseconds : 0;
        }

        #endregion Methods

        //--------- End Methods ========================================


    }
}
