using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalnoVan.Capture.Backend.Models
{
    /// <summary>
    /// A specialized scheduler for BSSID scan mode that optimizes channel usage based on actual network channels.
    /// It keeps one device on the channel of the monitored BSSID, assigns further devices to the channels where
    /// networks are present, and leaves the remaining devices to scan the other supported channels.
    /// </summary>
    public class BssidMonitorScheduler : IChannelScheduler, IDisposable
    {
        [NotNull] private readonly IWiFiCollectionsService wifiCollections;
        [NotNull] private readonly IBssidDetails bssidDetails;
        [NotNull] private readonly Channel fixedChannel;
        [NotNull] private readonly HashSet<Channel> supportedChannels;
        private readonly int monitorInterfaceIndex;
        private readonly TimeSpan dwell;
        private IChannelScheduler networkChannelScheduler;
        private IObservable<PacketMetaData> packetStream;
        private Dictionary<int, Channel> assignedChannels = new Dictionary<int, Channel>();
        private HashSet<Channel> lastKnownChannels = new HashSet<Channel>();
        public IReadOnlyDictionary<int, ICaptureDevice> ItsSelectedDevices { get; private set; }

        public BssidMonitorScheduler(IWiFiCollectionsService wifiCollections, IReadOnlyDictionary<int, ICaptureDevice> devices, IBssidDetails bssidDetails, ISet<Channel> supportedChannels, TimeSpan dwell)
        {
            if (bssidDetails == null)
            {
                throw new ArgumentNullException(nameof(bssidDetails), "BSSID details cannot be null.");
            }
            this.bssidDetails = bssidDetails;
            if (wifiCollections == null)
            {
                throw new ArgumentNullException(nameof(wifiCollections), "WiFi collections service cannot be null.");
            }
            this.wifiCollections = wifiCollections;
            var channel = this.bssidDetails.Channel?.ToChannel();
            if (channel == null)
            {
                throw new ArgumentNullException(nameof(bssidDetails), "BSSID channel cannot be null.");
            }
            this.fixedChannel = channel;

            if (devices == null)
            {
                throw new ArgumentNullException(nameof(devices), "Devices cannot be null.");
            }
            ItsSelectedDevices = devices;
            if (dwell <= TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException(nameof(dwell), "Dwell time must be greater than zero.");
            }
            this.dwell = dwell;

            // A HashSet passed in is used as is, so later changes by the caller show up in this
            // scheduler.
            this.supportedChannels = supportedChannels as HashSet<Channel> ?? supportedChannels?.ToHashSet();
            if (this.supportedChannels == null)
            {
                throw new ArgumentNullException(nameof(supportedChannels), "Supported channels cannot be null.");
            }

            // Checked before any device lookup; an empty map leaves nothing to watch the fixed
            // channel.
            if (devices == null || devices.Count == 0)
            {
                throw new ArgumentException("No devices available for selection.", nameof(devices));
            }

            // Fails early if no device can reach the fixed channel, instead of on the first
            // rebuild.
            var device = devices.FirstOrDefault(pair => pair.Value.ItsSupportedChannels.Contains(fixedChannel)).Value;
            if (device == null)
            {
                throw new InvalidOperationException(string.Format("No device supports the fixed channel {0} MHz.", fixedChannel.ToFrequency()));
            }
            monitorInterfaceIndex = device.ItsSupportedInterface.ToIfIndex();

            UpdateSchedule();
        }

        /// <summary>
        /// Discovers network channels, assigns a device to the fixed channel and to each network channel,
        /// and creates a scheduler that lets the remaining devices scan the other supported channels.
        /// </summary>
        private void UpdateSchedule()
        {
            var currentNetworkChannels = bssidDetails.GetNetworkChannels(wifiCollections, true)
                                                     .Intersect(supportedChannels)
                                                     .ToHashSet();
            // The watched channel is always part of the set, even when the network channel list is
            // empty or holds only unsupported channels, so the set is never empty.
            currentNetworkChannels.Add(fixedChannel);
            // Stored as a copy so GetNextChannels can compare it with a fresh reading and rebuild
            // only on a real change.
            lastKnownChannels = new HashSet<Channel>(currentNetworkChannels);
            assignedChannels.Clear();

            // Devices supporting the fewest channels are used first
            var devicesToActuallyUse = ItsSelectedDevices.Values.OrderBy(captureDevice => captureDevice.ItsSupportedChannels.Count)
                                                                .ToList();

            // The list is ordered by fewest supported channels, so the most limited device that
            // can reach the fixed channel is taken, keeping wider devices free for other channels.
            var monitorDevice = devicesToActuallyUse.FirstOrDefault(captureDevice => captureDevice.ItsSupportedChannels.Contains(fixedChannel));
            if (monitorDevice == null)
            {
                throw new InvalidOperationException(string.Format("No device supports the fixed channel {0} MHz.", fixedChannel.ToFrequency()));
            }
            assignedChannels[monitorDevice.ItsSupportedInterface.ToIfIndex()] = fixedChannel;
            var usedDeviceIds = new HashSet<int> { monitorDevice.ItsSupportedInterface.ToIfIndex() };

            // Make sure to use all the network channels
            var deviceIndex = 0;
            // Ordered by frequency so the same set of channels always gets the same assignment
            // order. The fixed channel is in this set too, but the monitor device is already used,
            // so it can take a second device.
            foreach (var channel in currentNetworkChannels.OrderBy(channel => channel.ToFrequency()).ToList())
            {
                // Caps how many extra devices are pinned to network channels; channels beyond the
                // cap are left to the spare-device scheduler.
                if (deviceIndex >= EmbeddedData.GetInt(18))
                {
                    break;
                }
                // A channel no free device supports is skipped without counting toward the cap.
                var device = devicesToActuallyUse.Where(captureDevice => !usedDeviceIds.Contains(captureDevice.ItsSupportedInterface.ToIfIndex()))
                                                 .FirstOrDefault(captureDevice => captureDevice.ItsSupportedChannels.Contains(channel));
                if (device != null)
                {
                    assignedChannels[device.ItsSupportedInterface.ToIfIndex()] = channel;
                    usedDeviceIds.Add(device.ItsSupportedInterface.ToIfIndex());
                    deviceIndex += 1;
                }
            }

            // Destroy the old scheduler if there is one
            networkChannelScheduler?.Dispose();
            networkChannelScheduler = null;

            var filteredAssignments = ItsSelectedDevices.Where(pair => !usedDeviceIds.Contains(pair.Key))
                                                        .ToDictionary(pair => pair.Key, pair => pair.Value);

            // The devices that are not assigned scan the channels that are not assigned
            if (filteredAssignments.Count > 0)
            {
                // Spare devices only scan channels no pinned device covers, so no channel is fixed
                // and scanned at once.
                var channelsToMonitor = supportedChannels.Except(assignedChannels.Values).ToHashSet();

                // Create a new scheduler for the remaining channels
                networkChannelScheduler = ChannelSchedulerFactory.CreateScheduler(filteredAssignments, channelsToMonitor, EmbeddedData.GetInt(19), EmbeddedData.GetInt(19), dwell, null);
                // A rebuilt scheduler would otherwise lose the packet stream already given to
                // WatchPackets.
                if (packetStream != null)
                {
                    networkChannelScheduler.WatchPackets(packetStream);
                }
            }
        }

        /// <summary>
        /// Gets the next channel assignments, rebuilding the schedule first when the network channels changed.
        /// </summary>
        /// <returns>
        /// A dictionary mapping device indexes to assigned channels.
        /// </returns>
        public Dictionary<int, Channel> GetNextChannels()
        {
            // Read the same way as in UpdateSchedule, so an unchanged network gives an equal set
            // and no rebuild.
            var currentNetworkChannels = bssidDetails.GetNetworkChannels(wifiCollections, true)
                                                     .Intersect(supportedChannels)
                                                     .ToHashSet();
            currentNetworkChannels.Add(fixedChannel);

            if (!lastKnownChannels.SetEquals(currentNetworkChannels))
            {
                System.Diagnostics.Debug.WriteLine($"[BssidMonitorScheduler] Network channels changed. Old: {lastKnownChannels.Count}, New: {currentNetworkChannels.Count}. Reconfiguring...");
                UpdateSchedule();
            }

            // A copy is returned, so callers cannot change the stored assignments.
            var returnValues = assignedChannels.ToDictionary(_ => _.Key, _ => _.Value);
            if (networkChannelScheduler != null)
            {
                foreach (var schedulerDict in networkChannelScheduler.GetNextChannels())
                {
                    // Add throws on a duplicate key; spare scheduler keys exclude pinned devices,
                    // so none is expected.
                    returnValues.Add(schedulerDict.Key, schedulerDict.Value);
                }
            }
            return returnValues;
        }

        /// <summary>
        /// Getting how long to dwell on the channels collected from GetNextChannels.
        /// </summary>
        /// <returns>Returns the dwell time.</returns>
        public TimeSpan GetNextDwell()
        {
            return dwell;
        }

        /// <summary>
        /// Watches the packets from the packet stream and passes it on to the scheduler of the remaining channels.
        /// </summary>
        /// <param name="packetStream">The stream of captured packets.</param>
        public void WatchPackets(IObservable<PacketMetaData> packetStream)
        {
            // Kept even when there is no spare scheduler yet, so one built by a later rebuild can
            // still be wired to it.
            this.packetStream = packetStream ?? throw new ArgumentNullException(nameof(packetStream), "Packet stream cannot be null.");
            if (networkChannelScheduler == null)
            {
                return;
            }

            networkChannelScheduler.WatchPackets(packetStream);
        }

        /// <summary>
        /// Clean up resources when disposed.
        /// </summary>
        public void Dispose()
        {
            networkChannelScheduler?.Dispose();
        }
    }
}
