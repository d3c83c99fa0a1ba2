/*
 * Counts devices per ESSID from captured packets and keeps each count in a time-ordered log so it
 * can later be taken back. Each counted packet adds the client's spectrum analyzer to its ESSID,
 * increments the global access point count, and enqueues one entry. When a channel scan completes,
 * entries older than two and a half minutes before the scan time are dequeued and both counts are
 * decremented. The EventArgs handler empties the log without decrementing anything.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using RalnoVan.WiFiAnalytics.Interfaces;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.WiFiAnalytics;

namespace RalnoVan.WiFiAnalytics.Services
{
    [Export(typeof(IDeviceCountHandlerService))]
    public class DeviceCountHandlerService : IDeviceCountHandlerService
    {
        /// <summary>
        /// Entries in arrival order; each one stands for one increment that a later trim will undo.
        /// </summary>
        private readonly ConcurrentQueue<EssidDeviceEntry> _ssidDeviceLog;
        private readonly IEventAggregator _eventAggregator;
        private readonly IWiFiCollectionsService _wiFiCollectionsService;
        private readonly IGlobalWiFiStatsService _globalWiFiStatsService;

        /// <summary>Initializes a new instance of the <see cref="DeviceCountHandlerService"/> class.</summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name = "wiFiCollectionsService" > The wi fi collections service.</ param >
        [ImportingConstructor]
        public DeviceCountHandlerService(IEventAggregator eventAggregator, IWiFiCollectionsService wiFiCollectionsService, IGlobalWiFiStatsService globalWiFiStatsService)
        {
            _eventAggregator = eventAggregator;
            // Created before the event subscriptions because every handler reads this queue.
            _ssidDeviceLog = new ConcurrentQueue<EssidDeviceEntry>();
            HookIntoEvents();
            _wiFiCollectionsService = wiFiCollectionsService;
            _globalWiFiStatsService = globalWiFiStatsService;
        }

        private void HookIntoEvents()
        {
            // Subscribe picks whichever RemoveOldEssidEntries overload matches each event's
            // payload type.
            _eventAggregator.GetEvent<ClearAllDataRequestEvent>().Subscribe(RemoveOldEssidEntries);
            _eventAggregator.GetEvent<ChannelScanCompletedEvent>().Subscribe(RemoveOldEssidEntries);
        }

        private void RemoveOldEssidEntries(EventArgs e)
        {
            EssidDeviceEntry essidDevice;
            while (_ssidDeviceLog.TryDequeue(out essidDevice))
            {
            }
        }

        private void RemoveOldEssidEntries(ChannelScanInfo channelScanInfo)
        {
            RemoveOldEssidEntries(channelScanInfo.TimeStamp);
        }

        public void HandleDeviceCountFromPacket(PacketMetaData packet)
        {
            if (packet == null)
                return;

            var existingSender = _wiFiCollectionsService.GetClientByMac(packet.SenderMac);
            // The receiver is looked up too, so either end of the packet can be a known client.
            var existingRecever = _wiFiCollectionsService.GetClientByMac(packet.ReceiverMac, true);

            // The receiver is counted when known; the sender is counted only if the receiver is
            // unknown.
            if (existingRecever != null)
                HandleDeviceCount(packet.TimeStamp, existingRecever);
            else if (existingSender != null)
                HandleDeviceCount(packet.TimeStamp, existingSender);
        }

        private void HandleDeviceCount(DateTime timestamp, IClientDetails client)
        {
            var bssid = client.BssidDetails;
            // Clients without a BSSID or ESSID are not counted, so no unmatched entry is logged.
            if (bssid == null)
                return;

            var essid = bssid.EssidDetails;
            if (essid == null)
                return;

            _globalWiFiStatsService.IncrementAccessPointCountAsync(client.SpectrumAnalyzer);

            essid.AddDevice(client.SpectrumAnalyzer);
            _ssidDeviceLog.Enqueue(new EssidDeviceEntry(timestamp, client, essid));
        }

        private void RemoveOldEssidEntries(DateTime timestamp)
        {
            EssidDeviceEntry essidDevice;
            // Example: a scan stamped 10:05:00 gives a cutoff of 10:02:30, and entries stamped
            // before that are removed.
            DateTime time = timestamp.AddMinutes(-2.5);
            while (_ssidDeviceLog.TryPeek(out essidDevice))
            {
                // The queue is first-in first-out, so trimming stops at the first entry that is
                // recent enough.
                if (essidDevice.TimeStamp >= time)
                {
                    // The entry still counts, so it stays at the head of the log and the loop stops.
                    return;
                }

                // Peek and dequeue are separate calls, so if the entry is gone by the dequeue,
                // trimming ends.
                if (!_ssidDeviceLog.TryDequeue(out essidDevice))
                    return;

                // Reverses the increment and AddDevice made when this entry was logged.
                _globalWiFiStatsService.DecrementAccessPointCountAsync(essidDevice.Client.SpectrumAnalyzer);

                essidDevice.Essid.RemoveDevice(essidDevice.Client.SpectrumAnalyzer);
            }
        }
    }
}
