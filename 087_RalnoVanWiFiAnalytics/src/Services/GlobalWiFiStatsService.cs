/*
 * Tracks WiFi statistics as a queue of time segments, and each segment records peak signal
 * strength, a second signal value and a count of distinct devices. Callers report devices entering
 * and leaving with AddDeviceToSegment and RemoveDeviceFromSegment, then call UpdateWiFiStats after
 * a scan to fill the current segment and queue it. The trim service's event removes segments that
 * are too old, and a clear-all event resets everything. A single lock object guards the segment
 * queue, which scan updates, trims, clears and readers all share.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Core.Services;
using RalnoVan.WiFiAnalytics.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFiAnalytics.Services
{
    [Export(typeof(IGlobalWiFiStatsService))]
    public class GlobalWiFiStatsService : IGlobalWiFiStatsService
    {
        /// <summary>
        /// Number of distinct addresses whose reference count in deviceCountDictionary is above
        /// zero.
        /// </summary>
        int currentDevicesContainedWithinTimeSegment;
        /// <summary>
        /// Reference count per device, keyed by the address's ToString form.
        /// </summary>
        readonly Dictionary<string, int> deviceCountDictionary;
        readonly IEventAggregator eventAggregator;
        readonly IWiFiCollectionsService wiFiCollectionsService;
        readonly object streamObject;
        readonly ITrimService trimService;
        WiFiStatsTimeSegment wiFiStatsTimeSegment;
        Queue<WiFiStatsTimeSegment> wiFiStatsTimeSegmentQueue;

        [ImportingConstructor]
        public GlobalWiFiStatsService(IEventAggregator eventAggregator, IWiFiCollectionsService wiFiCollections, ITrimService trimService)
        {
            this.eventAggregator = eventAggregator;
            deviceCountDictionary = new Dictionary<string, int>();
            wiFiCollectionsService = wiFiCollections;
            streamObject = new object();
            this.trimService = trimService;

            // Runs after the lock object and dictionary are assigned, because Initialize creates
            // the queue and hooks TrimToTime, which uses both.
            Initialize();
            SubscribeToClearWiFiStatsData();
        }

        void Initialize()
        {
            wiFiStatsTimeSegment = new WiFiStatsTimeSegment();
            wiFiStatsTimeSegmentQueue = new Queue<WiFiStatsTimeSegment>();
            trimService.TrimDataEvent += new TrimService.TrimDataDelegate(TrimToTime);
        }

        void SubscribeToClearWiFiStatsData()
        {
            eventAggregator.GetEvent<ClearAllDataRequestEvent>().Subscribe(x =>
            {
                // Resets the device counter and the counts together so they keep matching.
                currentDevicesContainedWithinTimeSegment = 0;
                deviceCountDictionary.Clear();

                lock (streamObject)
                {
                    wiFiStatsTimeSegmentQueue.Clear();
                }
            });
        }

        public void AddDeviceToSegment(IMacAddress macAddress)
        {
            if (macAddress == null)
                return;

            // Repeated adds for one address raise its count but add to the distinct total only on
            // its first reference.
            var exists = deviceCountDictionary.ContainsKey(macAddress.ToString());

            if (!exists)
                deviceCountDictionary.Add(macAddress.ToString(), 0);

            if (deviceCountDictionary[macAddress.ToString()] == 0)
                currentDevicesContainedWithinTimeSegment++;

            var deviceValue = deviceCountDictionary[macAddress.ToString()];
            deviceCountDictionary[macAddress.ToString()] = ++deviceValue;
        }

        public void RemoveDeviceFromSegment(IMacAddress macAddress)
        {
            if (macAddress == null)
                return;

            var exists = deviceCountDictionary.ContainsKey(macAddress.ToString());

            if (!exists)
                return;

            // Addresses that are unknown or already at zero are ignored, so the counter never
            // falls for extra removals.
            if (deviceCountDictionary[macAddress.ToString()] == 0)
                return;

            var deviceValue = deviceCountDictionary[macAddress.ToString()];
            deviceCountDictionary[macAddress.ToString()] = --deviceValue;

            // The distinct total drops only when an address's last reference goes away.
            if (deviceCountDictionary[macAddress.ToString()] == 0)
                currentDevicesContainedWithinTimeSegment--;
        }

        public void UpdateWiFiStats(DateTime scanDateTime)
        {
            // int.MinValue marks "no reading yet" and is turned into null after the loop.
            int? maxPower = int.MinValue;
            int? secondPower = int.MinValue;
            foreach (var power in from ap in wiFiCollectionsService.ItsBssidCollection.Values.ToList() select ap.ItsRssi)
            {
                if (power == null)
                    continue;

                // Keeps the top two readings; for -40, -70, -55 the loop ends with maxPower -40
                // and secondPower -55. Null readings are skipped.
                if (power > maxPower)
                {
                    secondPower = maxPower;
                    maxPower = power;
                }
                else if (power > secondPower)
                {
                    secondPower = power;
                }
            }

            // With no readings both become null, and with one reading only secondPower becomes
            // null.
            maxPower = maxPower != int.MinValue ? maxPower : null;
            secondPower = secondPower != int.MinValue ? secondPower : null;

            wiFiStatsTimeSegment.PeakPower = maxPower;
            // The second-highest reading, not the lowest, is stored as MinimumPower.
            wiFiStatsTimeSegment.MinimumPower = secondPower;
            wiFiStatsTimeSegment.UpdateDateTime = scanDateTime;
            wiFiStatsTimeSegment.NumberOfUniqueDevices = currentDevicesContainedWithinTimeSegment;

            CreateAndAddSegmentIfNecessary();
        }

        void CreateAndAddSegmentIfNecessary()
        {
            lock (streamObject)
            {
                // Enqueues unless the newest queued segment has the same start time.
                if (wiFiStatsTimeSegmentQueue.Count == 0 || wiFiStatsTimeSegmentQueue.Last().StartDateTime != wiFiStatsTimeSegment.StartDateTime)
                    wiFiStatsTimeSegmentQueue.Enqueue(wiFiStatsTimeSegment);
            }

            // A fresh segment is always started for the next scan, even when nothing was enqueued.
            wiFiStatsTimeSegment = new WiFiStatsTimeSegment();
        }

        public List<WiFiStatsTimeSegment> GetAllWiFiStatsTimeSegments()
        {
            lock (streamObject)
            {
                // Returns a copy, so callers can enumerate it outside the lock.
                return wiFiStatsTimeSegmentQueue.ToList();
            }
        }

        void TrimToTime(DateTime dateTime)
        {
            lock (streamObject)
            {
                // Removes from the front, oldest first, and stops at the first segment that is not
                // older than dateTime.
                while (wiFiStatsTimeSegmentQueue.Count > 0 && wiFiStatsTimeSegmentQueue.Peek().StartDateTime < dateTime)
                {
                    wiFiStatsTimeSegmentQueue.Dequeue();
                }
            }
        }
    }
}
