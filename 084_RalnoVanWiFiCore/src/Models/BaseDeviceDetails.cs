using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// The part of BssidDetails and ClientDetails that records when and how strongly a device
    /// was heard. Packets are kept as (time, signal) pairs so counts can be taken for any time
    /// range and old ones dropped.
    /// </summary>
    public abstract class BaseDeviceDetails : NotificationObject, IBaseDeviceDetails
    {
        private readonly object _packetLock = new object();
        private readonly List<KeyValuePair<DateTime, int?>> _packets = new List<KeyValuePair<DateTime, int?>>();
        private DateTime _lastSeenDateTime;

        protected BaseDeviceDetails(IMacAddress macAddress, string vendor)
        {
            ItsMacAddress = macAddress;
            ItsVendor = vendor;
        }

        public IMacAddress ItsMacAddress { get; }

        public string ItsVendor { get; set; }

        public IMacAddress MacAddress => ItsMacAddress;

        public DateTime LastHeard => ItsLastSeenDateTime;

        public ushort Interval { get; set; }

        public ushort Capabilities { get; set; }

        public byte[] InformationElementBytes { get; set; } = new byte[0];

        public int? RssiAmplitudeDbm => ItsRssi;

        public int? NoiseFloorDbm { get; set; }

        public int? ItsRssi { get; set; }

        public int ItsPacketCount { get; set; }

        public string ItsTaxonomySignature { get; set; }

        public DateTime ItsFirstSeenDateTime { get; private set; }

        public DateTime ItsLastSeenDateTime
        {
            get { return _lastSeenDateTime; }
            set
            {
                _lastSeenDateTime = value;
                if (ItsFirstSeenDateTime == DateTime.MinValue || value < ItsFirstSeenDateTime)
                {
                    ItsFirstSeenDateTime = value;
                }
            }
        }

        public DateTime ItsLastSeenTime
        {
            get { return ItsLastSeenDateTime; }
        }

        public TimeSpan ItsLastSeenTimeSpan { get; set; }

        public TimeSpan ItsTimeFrameDuration { get; private set; }

        /// <summary>
        /// A packet moves the last-seen time only forward; its signal becomes the current one.
        /// </summary>
        public void AddPacket(DateTime timestamp, int? rssi)
        {
            lock (_packetLock)
            {
                _packets.Add(new KeyValuePair<DateTime, int?>(timestamp, rssi));
                ItsPacketCount = _packets.Count;
            }
            if (rssi.HasValue)
            {
                ItsRssi = rssi;
            }
            if (timestamp > ItsLastSeenDateTime)
            {
                ItsLastSeenDateTime = timestamp;
            }
        }

        public virtual void TrimOldData(DateTime trimDateTime)
        {
            lock (_packetLock)
            {
                _packets.RemoveAll(p => p.Key < trimDateTime);
                ItsPacketCount = _packets.Count;
            }
        }

        public void UpdatePacketCountForTime(DateTime startTime, DateTime endTime)
        {
            lock (_packetLock)
            {
                ItsPacketCount = _packets.Count(p => p.Key >= startTime && p.Key <= endTime);
            }
        }

        public void UpdateTimeFrameDuration(TimeSpan duration)
        {
            ItsTimeFrameDuration = duration;
        }

        /// <summary>
        /// The strongest signal heard from startTime to endTime, or null when none was.
        /// </summary>
        public int? GetMaxRssi(DateTime startTime, DateTime endTime)
        {
            lock (_packetLock)
            {
                return _packets.Where(p => p.Key >= startTime && p.Key <= endTime && p.Value.HasValue)
                    .Select(p => p.Value).Max();
            }
        }
    }
}
