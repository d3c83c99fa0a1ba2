/*
 * Keeps a monitored Wi-Fi client under watch across several capture devices. One device is pinned
 * to the client's channel, up to three more are pinned to the strongest nearby channels of the
 * client's network and access point, and any remaining devices are handed to a sub-scheduler that
 * cycles through the leftover available channels. Each GetNextChannels call first checks whether
 * the client roamed, its neighbor channels changed or its network's channels changed. If so,
 * ScheduleNextScheduler rebuilds the fixed assignments and the sub-scheduler before the combined
 * channel map is returned. A packet stream passed to WatchPackets is kept so each rebuilt
 * sub-scheduler also receives it.
 */
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.WiFi.Interfaces;
using Inssider.Common.Logging;

namespace RalnoVan.Capture.Backend.Models
{
    public class ClientMonitorScheduler : IChannelScheduler, IDisposable
    {
        /// <summary>
        /// Scheduler for the devices not pinned to a channel; null when every selected device has a
        /// fixed assignment.
        /// </summary>
        private IChannelScheduler _currentScheduler = null;
        /// <summary>
        /// Stored so a sub-scheduler created by a later rebuild can be subscribed to the same
        /// stream.
        /// </summary>
        private IObservable<PacketMetaData> _packetStream = null;
        /// <summary>
        /// Adapter.Id of the device pinned to the client's channel.
        /// </summary>
        private int _primaryNetworkId;
        /// <summary>
        /// Last seen client channel; compared against the client's current channel to detect
        /// roaming.
        /// </summary>
        private Channel _clientChannel;
        /// <summary>
        /// Fixed channel assignments keyed by Adapter.Id: the client channel plus up to three
        /// neighbor channels.
        /// </summary>
        private Dictionary<int, Channel> _assignedChannels = new();
        /// <summary>
        /// Snapshot from SortedNeighborChannels, compared by set equality, so the RSSI ordering
        /// used to build it does not matter.
        /// </summary>
        private HashSet<Channel> _neighborChannels = new();
        /// <summary>
        /// Starts empty and is only filled in GetNextChannels, so the first call that finds other
        /// network channels triggers a rebuild.
        /// </summary>
        private HashSet<Channel> _networkChannels = new();
        [NotNull] private readonly IClientDetails _monitoredClient;
        [NotNull] private readonly TimeSpan _dwell;
        /// <summary>
        /// Copied into a list, so later changes to the caller's set do not affect scheduling.
        /// </summary>
        [NotNull] private readonly List<Channel> _allAvailableChannels;
        [NotNull] private readonly IWiFiCollectionsService _wifiCollections;
        public IReadOnlyDictionary<int, ICaptureDevice> ItsSelectedDevices { get; private set; }

        public ClientMonitorScheduler(IWiFiCollectionsService wifiCollections,
            IReadOnlyDictionary<int, ICaptureDevice> captureDevices,
            IClientDetails monitoredClient,
            ISet<Channel> allAvailableChannels,
            TimeSpan dwell)
        {
            if (dwell <= TimeSpan.Zero)
                throw new ArgumentOutOfRangeException(nameof(dwell), "Dwell time must be greater than zero.");

            _dwell = dwell;
            _allAvailableChannels = allAvailableChannels?.ToList() ??
                throw new ArgumentNullException(nameof(allAvailableChannels), "Available channels cannot be null.");
            _monitoredClient = monitoredClient ?? throw new ArgumentNullException(nameof(monitoredClient), "Monitored client cannot be null.");
            _clientChannel = _monitoredClient.Channel ?? throw new ArgumentNullException(nameof(monitoredClient), "Client channel cannot be null.");
            _wifiCollections = wifiCollections ?? throw new ArgumentNullException(nameof(wifiCollections), "WiFi collections service cannot be null.");
            if (captureDevices == null || !(captureDevices.Any()))
                throw new ArgumentException("No devices available for selection.", nameof(captureDevices));
            // Copying the devices keeps the selection fixed even if the caller's dictionary
            // changes.
            ItsSelectedDevices = captureDevices.ToDictionary(device => device.Key, device => device.Value);
            _neighborChannels = SortedNeighborChannels(_monitoredClient.BSSIDDetails?.RadioMacAddresses);

            // Initial scheduling
            ScheduleNextScheduler();
        }

        public Dictionary<int, Channel> GetNextChannels()
        {
            // Only the first detected change sets this; the later checks are skipped on that call,
            // so their stored snapshots are not refreshed until a call where the earlier checks
            // find nothing.
            bool reconfigure = false;

            // If client roamed to another channel, reconfigure
            if (_monitoredClient.Channel != _clientChannel)
            {
                Logger.LogDebug($"[ClientMonitorScheduler] Client roamed from channel {_clientChannel?.MHz} to {_monitoredClient.Channel?.MHz}. Reconfiguring...");
                _clientChannel = _monitoredClient.Channel;
                reconfigure = true;
            }

            if (!reconfigure)
            {
                var newNeighborChannels = SortedNeighborChannels(_monitoredClient.BSSIDDetails?.RadioMacAddresses);
                if (!_neighborChannels.SetEquals(newNeighborChannels))
                {
                    Logger.LogDebug($"[ClientMonitorScheduler] Neighbor channels changed. Old: {_neighborChannels.Count}, New: {newNeighborChannels.Count}. Reconfiguring...");
                    _neighborChannels = newNeighborChannels;
                    reconfigure = true;
                }
            }

            if (!reconfigure && _monitoredClient.BSSIDDetails != null)
            {
                // Check whether the client's network changed its channels
                var newNetworkChannels = _monitoredClient.BSSIDDetails.GetApChannels(_wifiCollections, true).Intersect(_allAvailableChannels).ToHashSet();
                // The client channel is already covered by the primary device, so it is excluded
                // before comparing.
                newNetworkChannels.Remove(_clientChannel);
                if (!_networkChannels.SetEquals(newNetworkChannels))
                {
                    Logger.LogDebug($"[ClientMonitorScheduler] Network channels changed. Old: {_networkChannels.Count}, New: {newNetworkChannels.Count}. Reconfiguring...");
                    _networkChannels = newNetworkChannels;
                    reconfigure = true;
                }
            }

            if (reconfigure)
            {
                ScheduleNextScheduler();
            }

            // Copies the fixed assignments so the caller cannot alter _assignedChannels through
            // the returned map.
            var assignedChannels = new Dictionary<int, Channel>(_assignedChannels);

            // Cycle underlying scheduler to get next channels
            if (_currentScheduler != null)
            {
                foreach (var kvp in _currentScheduler.GetNextChannels())
                {
                    // Add throws on a repeated key; the sub-scheduler was built only from devices
                    // outside the fixed set.
                    assignedChannels.Add(kvp.Key, kvp.Value);
                }
            }

            foreach (var kvp in ItsSelectedDevices)
            {
                var (adapterId, device) = (kvp.Key, kvp.Value);
                Channel assignedChannel = assignedChannels.ContainsKey(adapterId) ? assignedChannels[adapterId] : null;
                Logger.LogDebug($"[ClientMonitorScheduler] Adapter: {device.Adapter.Name} (ID: {adapterId})");
                Logger.LogDebug($"  Assigned channel: {(assignedChannel != null ? assignedChannel.ToString() : "(none)")}");
            }

            return assignedChannels;
        }

        /// <summary>
        /// Returns the constructor's dwell on every call, independent of any dwell the
        /// sub-scheduler would choose.
        /// </summary>
        public TimeSpan GetNextDwell()
        {
            return _dwell;
        }

        private void ScheduleNextScheduler()
        {
            // Devices with the fewest supported channels come first, so the most limited device
            // takes the fixed channel and more capable ones stay free. Example: a device
            // supporting 11 channels and one supporting 36, client on channel 6; the 11-channel
            // device is chosen when it supports 6.
            var devices = ItsSelectedDevices.Values.OrderBy(device => device.SupportedChannels.Count).ToList();

            // Fixed channel, confirm it's supported
            var primaryDevice = devices.FirstOrDefault(device => device.SupportedChannels.Contains(_clientChannel));
            if (primaryDevice == null)
                throw new InvalidOperationException($"No device supports the fixed channel {_clientChannel.MHz} MHz.");
            _primaryNetworkId = primaryDevice.Adapter.Id;

            var neighborChannels = GetNeighborChannels();
            _assignedChannels.Clear();
            _assignedChannels.Add(_primaryNetworkId, _clientChannel);
            var allowedDeviceIds = new HashSet<int> { _primaryNetworkId };

            // Build the possible device pool.
            int adapterIndex = 0;
            // Each neighbor channel goes to the first not-yet-used device, in the same ascending
            // order, that supports it; channels no free device supports are skipped and no device
            // is assigned for them.
            foreach (var channel in neighborChannels)
            {
                if (adapterIndex >= 3) { break; }

                // First unused device that can run on this channel
                var device = devices.Where(candidate => !allowedDeviceIds.Contains(candidate.Adapter.Id))
                                    .FirstOrDefault(candidate => candidate.SupportedChannels.Contains(channel));

                if (device != null)
                {
                    _assignedChannels.Add(device.Adapter.Id, channel);
                    allowedDeviceIds.Add(device.Adapter.Id);
                    adapterIndex += 1;
                }
            }

            // The previous sub-scheduler is disposed before being replaced, since its device set
            // may have changed.
            _currentScheduler?.Dispose();
            _currentScheduler = null;

            // Create a schedule for the remaining adapters using the rest of the available channels.
            var otherAdapters = ItsSelectedDevices.Where(device => !allowedDeviceIds.Contains(device.Key))
                                                  .ToDictionary(device => device.Key, device => device.Value);

            if (otherAdapters.Count > 0)
            {
                // The sub-scheduler cycles only through channels not already pinned to a device.
                var otherChannels =
                    _allAvailableChannels.Except(_assignedChannels.Values)
                                               .ToHashSet();

                _currentScheduler = ChannelSchedulerFactory.CreateScheduler(otherAdapters,
                                              otherChannels,
                                              0,
                                              0,
                                              _dwell,
                                              null);
                // Without this, a rebuild after WatchPackets would leave the new sub-scheduler
                // without the packet stream.
                if (_packetStream != null)
                {
                    _currentScheduler.WatchPackets(_packetStream);
                }
            }
        }

        /// <summary>
        /// Returns the distinct channels of the client's reported radio MAC addresses that are
        /// known BSSIDs with a sighting, excluding the client channel; null input yields an empty
        /// set.
        /// </summary>
        private HashSet<Channel> SortedNeighborChannels(List<IMacAddress> macAddress)
        {
            if (macAddress == null) { return new HashSet<Channel>(); }

            return macAddress.Where(IsKnownBssid).Select(DetailsOfBssid).Where(ai => ai?.MySighting != null).OrderByDescending(ai => ai.RSSI).Select(ai => ai.MySighting.Channel).Where(NoTargetChannel).Distinct().ToHashSet();

            bool IsKnownBssid(IMacAddress mac)
            {
                return _wifiCollections.Bssids.ContainsKey(mac.Key);
            }

            IBssidDetails DetailsOfBssid(IMacAddress mac)
            {
                return _wifiCollections.Bssids[mac.Key];
            }

            bool NoTargetChannel(Channel channel)
            {
                return channel != _clientChannel;
            }
        }

        /// <summary>
        /// Collects BSSIDs from the client's network, from the client's AP radio, and from each
        /// network on that radio, deduplicated by list equality. It then returns up to three
        /// distinct channels ordered by the strongest RSSI seen on each. Example: sightings on 36
        /// at -50, 1 at -60, 36 at -65, 11 at -70 and 149 at -80, client on 6, give 36, 1, 11.
        /// </summary>
        private List<Channel> GetNeighborChannels()
        {
            var bssidDetails = _monitoredClient.BSSIDDetails;
            if (bssidDetails == null) { return new List<Channel>(); }

            List<IBssidDetails> detailsCollections = new();

            // Bring the network's BSSIDs into the collection
            var essidDetails = bssidDetails.EssidDetails;
            if (essidDetails?.Bssids != null)
            {
                detailsCollections.AddRange(essidDetails.Bssids.Values);
            }

            // Attempt to bring AP-wide BSSIDs into collections
            var apRadio = bssidDetails.ApRadio;
            if (apRadio?.Bssids != null)
            {
                foreach (var apBssid in apRadio.Bssids.Values)
                {
                    if (!detailsCollections.Contains(apBssid))
                    {
                        detailsCollections.Add(apBssid);
                    }

                    var apEssid = apBssid.EssidDetails;
                    if (apEssid?.Bssids != null)
                    {
                        foreach (var essidBssid in apEssid.Bssids.Values)
                        {
                            if (!detailsCollections.Contains(essidBssid))
                            {
                                detailsCollections.Add(essidBssid);
                            }
                        }
                    }
                }
            }

            return detailsCollections.Where(NoTargetBssid).OrderByDescending(d => d.RSSI).Select(d => d.MySighting.Channel).Distinct().Take(3).ToList();
        }

        /// <summary>
        /// Drops BSSIDs with no sighting, which also keeps the later MySighting.Channel access from
        /// hitting null, and drops those on the client's channel.
        /// </summary>
        private bool NoTargetBssid(IBssidDetails details)
        {
            if (details.MySighting == null)
            {
                return false;
            }

            return details.MySighting.Channel != _clientChannel;
        }

        #region Channel Scheduler
        /// <summary>
        /// Forwards to the current sub-scheduler and keeps the stream for any rebuilt one.
        /// </summary>
        public void WatchPackets(IObservable<PacketMetaData> packetStream)
        {
            _packetStream = packetStream;
            _currentScheduler?.WatchPackets(packetStream);
        }

        /// <summary>
        /// Only the sub-scheduler is disposed; this class holds no subscription of its own.
        /// </summary>
        public void Dispose()
        {
            _currentScheduler?.Dispose();
        }
        #endregion
    }
}
