using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Core.Interfaces
{
    /// <summary>
    /// What access points (BSSIDs) and clients have in common: an address, a vendor, the last
    /// signal and when the device was last heard. Several members carry two or three names
    /// because callers of the model name them differently; each alias returns the same value.
    /// </summary>
    public interface IBaseDeviceDetails
    {
        IMacAddress ItsMacAddress { get; }

        /// <summary>
        /// Names the pcap summary writer (087) uses: the address, the last-heard time, and the
        /// beacon interval, capability field and information elements of the frame last heard.
        /// </summary>
        IMacAddress MacAddress { get; }
        DateTime LastHeard { get; }
        ushort Interval { get; set; }
        ushort Capabilities { get; set; }
        byte[] InformationElementBytes { get; set; }

        /// <summary>
        /// The last signal (ItsRssi) and noise floor, null while none was heard.
        /// </summary>
        int? RssiAmplitudeDbm { get; }
        int? NoiseFloorDbm { get; set; }

        string ItsVendor { get; set; }

        int? ItsRssi { get; set; }

        int ItsPacketCount { get; set; }

        string ItsTaxonomySignature { get; set; }

        DateTime ItsFirstSeenDateTime { get; }

        /// <summary>
        /// Setting it moves ItsLastSeenTime (the same value) and sets the first-seen time once.
        /// </summary>
        DateTime ItsLastSeenDateTime { get; set; }

        DateTime ItsLastSeenTime { get; }

        TimeSpan ItsLastSeenTimeSpan { get; set; }

        /// <summary>
        /// Records a packet heard at the given time with the given signal.
        /// </summary>
        void AddPacket(DateTime timestamp, int? rssi);

        /// <summary>
        /// Drops the packets heard before the given time.
        /// </summary>
        void TrimOldData(DateTime trimDateTime);

        /// <summary>
        /// Sets ItsPacketCount to the packets heard from startTime to endTime (inclusive).
        /// </summary>
        void UpdatePacketCountForTime(DateTime startTime, DateTime endTime);

        void UpdateTimeFrameDuration(TimeSpan duration);
    }
}
