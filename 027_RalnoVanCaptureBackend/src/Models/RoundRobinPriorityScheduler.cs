/*
 * Picks one channel for each selected capture device on every call to GetNextChannels, and counts
 * captured packets per channel from a packet stream. GetNextChannels gathers the known channels
 * the devices can tune and sorts them by GetChannelScore. It splits them into a high-priority
 * group and the rest, and SpreadOverDevices shares each group among the devices. Per-device
 * counters then rotate through the assigned lists. WatchPackets subscribes HandlePacket, which
 * raises per-channel counts, and RebalancePriorities folds those counts into _channelPriorities
 * and zeroes them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.Tonic.Common.Models;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Core;
using RalnoVan.Inssider.Windows;
using System.Reactive;


namespace RalnoVan.Capture.Backend.Models
{
    public partial class RoundRobinPriorityScheduler : Interfaces.IChannelScheduler, IDisposable
    {
        /// <summary>
        /// Device id to device; the keys set the order devices are served and are the only keys
        /// GetNextChannels can return.
        /// </summary>
        public IReadOnlyDictionary<int, ICaptureDevice> ItsSelectedDevices { get; private set; }

        /// <summary>
        /// Current packet stream subscription; replaced by WatchPackets and released by Dispose.
        /// </summary>
        private IDisposable _packetSubscription;
        /// <summary>
        /// Packets seen per channel since the last rebalance: raised by HandlePacket, read and
        /// reset to zero by RebalancePriorities.
        /// </summary>
        private readonly ConcurrentDictionary<Channel, int> _channelPacketCounts;
        private readonly ConcurrentDictionary<Channel, float> _channelPriorities; // Modified channel weight/priority
        private readonly Timer _priorityRebalanceTimer; // Timer to rebalance priorities

        /// <summary>
        /// Fixed dwell handed out by GetNextDwell; no other code here changes it.
        /// </summary>
        private readonly TimeSpan _scanTimeMilliseconds;
        /// <summary>
        /// At zero or below, WatchPackets never subscribes, so packet counts are not gathered.
        /// </summary>
        private readonly int _maxPacketsPerChannel;

        /// <summary>
        /// UTC time each channel was last handed out, stamped in GetNextChannels; it orders the
        /// fallback pick and GetTopPriorityChannel.
        /// </summary>
        private readonly ConcurrentDictionary<Channel, DateTime> _channelLastVisited;
        /// <summary>
        /// Used as a threshold against the float values in _channelPriorities, not against a time.
        /// </summary>
        private readonly int _minDwellTimeMilliseconds;
        
        private Dictionary<int, int> _deviceRotationChannelIndex; // Tracks each device's current assigned channel index
        private Dictionary<int, int> _deviceCycleCount = new Dictionary<int, int>(); // Tracks each device's rotation through the remaining channels
        private Dictionary<int, int> _deviceRecheckCounter = new Dictionary<int, int>(); // Tracks cycles for high-priority recheck

        // Tracks channels that have been received or observed
        private readonly HashSet<Channel> _observedChannels;
        /// <summary>
        /// Only channels in this set can be returned by GetNextChannels.
        /// </summary>
        private readonly HashSet<Channel> _allKnownChannels;

        /// <summary>
        /// Each call advances the per-device counters, so calling it twice without tuning skips
        /// channels in the rotation.
        /// </summary>
        public Dictionary<int, Channel> GetNextChannels()
        {
            // Ascending score, so lower-scoring channels sit at the front of both priority lists.
            var sortedChannels = ItsSelectedDevices.Values
                .SelectMany(device => GetChannelsForDeviceAndChannelWidth(device))
                .Distinct()
                .Where(c => _allKnownChannels.Contains(c))
                .OrderBy(c => GetChannelScore(c))
                .ToList();

            List<Channel> highestPriority;
            // Once any channel has been observed, the priority threshold plays no part in choosing
            // the high-priority group.
            if (_observedChannels != null && _observedChannels.Count > 0)
            {
                highestPriority = sortedChannels.Where(c => _observedChannels.Contains(c))
                    .OrderBy(c => GetChannelScore(c)).ToList();
            }
            else
            {
                highestPriority = sortedChannels.Where(c => _channelPriorities.ContainsKey(c) && _channelPriorities[c] >= _minDwellTimeMilliseconds)
                    .OrderBy(c => GetChannelScore(c)).ToList();
            }
            // Where keeps the score order, so the rest list stays sorted; List.Contains makes this
            // quadratic in channel count.
            var rest = sortedChannels.Where(c => highestPriority.Contains(c) == false)
                .OrderBy(c => GetChannelScore(c)).ToList();

            // Devices with the fewest usable channels come first, so they claim the channels they
            // can tune before more flexible devices take them in SpreadOverDevices.
            var deviceIds = ItsSelectedDevices.Keys
                .OrderBy(id => GetChannelsForDeviceAndChannelWidth(ItsSelectedDevices[id]).Count)
                .ToList();

            // The two groups are spread separately, so one device can hold channels in both lists.
            var highestPriorityByDevice = SpreadOverDevices(highestPriority, deviceIds);
            var restByDevice = SpreadOverDevices(rest, deviceIds);
            var nextChannels = new Dictionary<int, Channel>();

            foreach (var deviceId in deviceIds)
            {
                // SpreadOverDevices builds an entry for every id in deviceIds, so these lookups find a key.
                var deviceHighestPriority = highestPriorityByDevice[deviceId];
                var deviceRest = restByDevice[deviceId];

                // Counters are created lazily, so a device seen for the first time starts at 0 in
                // all three.
                if (_deviceRotationChannelIndex.ContainsKey(deviceId) == false)
                {
                    _deviceRotationChannelIndex[deviceId] = 0;
                }
                if (_deviceCycleCount.ContainsKey(deviceId) == false)
                {
                    _deviceCycleCount[deviceId] = 0;
                }
                if (_deviceRecheckCounter.ContainsKey(deviceId) == false)
                {
                    _deviceRecheckCounter[deviceId] = 0;
                }

                Channel candidateChannel = null;
                // With both lists non-empty, recheck counter values 0, 9 and 18 take a
                // high-priority channel, while 1 to 8 take from the rest, giving one high-priority
                // visit per nine calls, starting with the first.
                if (_deviceRecheckCounter[deviceId] % 9 == 0 && deviceHighestPriority.Count > 0)
                {
                    // Every 9th cycle, rotate through high-priority channels
                    int idx = _deviceRotationChannelIndex[deviceId] % deviceHighestPriority.Count;
                    candidateChannel = deviceHighestPriority[idx];
                    _deviceRotationChannelIndex[deviceId] += 1;
                }
                else if (deviceRest.Count > 0)
                {
                    // Standard rotation through next-priority channels
                    int idx = _deviceCycleCount[deviceId] % deviceRest.Count;
                    candidateChannel = deviceRest[idx];
                    _deviceCycleCount[deviceId] += 1;
                }
                else if (deviceHighestPriority.Count > 0)
                {
                    // Standard rotation through top-priority channels
                    int idx = _deviceRotationChannelIndex[deviceId] % deviceHighestPriority.Count;
                    candidateChannel = deviceHighestPriority[idx];
                    _deviceRotationChannelIndex[deviceId] += 1;
                }
                else
                {
                    // Fall back to the least recently visited known channel
                    var fallbackChannels = GetChannelsForDeviceAndChannelWidth(ItsSelectedDevices[deviceId])
                        .Where(c => _allKnownChannels.Contains(c))
                        .ToList();
                    // A device that can tune no known channel gets no entry in the result.
                    if (fallbackChannels.Count > 0)
                    {
                        // Never-visited channels sort as DateTime.MinValue and are taken first.
                        candidateChannel = fallbackChannels
                            .OrderBy(c => _channelLastVisited.TryGetValue(c, out var lastVisited) ? lastVisited : DateTime.MinValue)
                            .FirstOrDefault();
                    }
                }
                

                if (candidateChannel != null)
                {
                    nextChannels[deviceId] = candidateChannel;
                    // This stamp is what the fallback ordering reads on later calls.
                    _channelLastVisited[candidateChannel] = DateTime.UtcNow;
                }

                // Advanced even when no channel was chosen, so the nine-call cadence counts calls,
                // not successful picks.
                _deviceRecheckCounter[deviceId] += 1;
            }
            
            return nextChannels;
            
        }

        private Dictionary<int, List<Channel>> SpreadOverDevices(List<Channel> channels, List<int> deviceIds) 
        {
            // Integer split of the channels over the devices, with the first `remaining` devices
            // in order taking one extra: 7 channels over 3 devices gives capacities 3, 2, 2.
            // Returns an empty assignment when deviceIds is empty.
            if (deviceIds.Count == 0)
            {
                return new Dictionary<int, List<Channel>>();
            }
            int channelsPerDevice = channels.Count / deviceIds.Count;
            int remaining = channels.Count % deviceIds.Count;

            var channelsByDevice = deviceIds.ToDictionary(id => id, id => new List<Channel>());
            var capacities = deviceIds.ToDictionary(id => id, id => channelsPerDevice + (remaining-- > 0 ? 1 : 0));
            var assignedChannels = new HashSet<Channel>();

            // First pass: each channel goes to the first device in deviceIds order that can tune
            // it and is below capacity, so the fewest-channels-first order decides ties.
            foreach (var channel in channels)
            {
                int selectedDeviceId = -1;
                foreach (var deviceId in deviceIds)
                {
                    if (channelsByDevice[deviceId].Count < capacities[deviceId]
                        && GetChannelsForDeviceAndChannelWidth(ItsSelectedDevices[deviceId]).Contains(channel))
                    {
                        selectedDeviceId = deviceId;
                        break;
                    }
                }

                if (selectedDeviceId != -1)
                {
                    channelsByDevice[selectedDeviceId].Add(channel);
                    assignedChannels.Add(channel);
                }
            }

            // Second pass: channels left over because every capable device was full go to the
            // least-loaded capable device, which may push it past capacity. Channels that no
            // device can tune are dropped.
            foreach (var channel in channels)
            {
                if (assignedChannels.Contains(channel))
                {
                    continue;
                }

                // Cast to int? so an empty match gives null rather than 0, which could be a real
                // device id.
                int? leastLoadedDeviceId = deviceIds
                    .Where(id => GetChannelsForDeviceAndChannelWidth(ItsSelectedDevices[id]).Contains(channel))
                    .OrderBy(id => channelsByDevice[id].Count)
                    .Cast<int?>()
                    .FirstOrDefault();

                if (leastLoadedDeviceId.HasValue)
                {
                    channelsByDevice[leastLoadedDeviceId.Value].Add(channel);
                }
            }

            return channelsByDevice;
        }

        public TimeSpan GetNextDwell()
        {
            return _scanTimeMilliseconds;
        }
        
        public void WatchPackets(IObservable<PacketMetaData> packetStream)
        {
            // Releasing the old subscription first keeps repeated calls from counting each packet
            // twice.
            _packetSubscription?.Dispose();

            var selectedDevices = ItsSelectedDevices;
            int deviceCount = selectedDevices.Count();

            if (deviceCount <= 0)
            {
                Logger.Log($"[RoundRobinPriorityScheduler] No devices available. Packet watching is disabled.");
                return;
            }

            if (_maxPacketsPerChannel <= 0)
            {
                return;
            }

            // HandlePacket runs on whatever thread the stream emits on, and the counts use
            // ConcurrentDictionary.AddOrUpdate.
            _packetSubscription = packetStream.Subscribe(HandlePacket);
        }

        /// <summary>
        /// Looks only at tunable channels that already have a priority and are not in
        /// candidateChannels, oldest visit first. If allowPoorChannels is false or no channel meets
        /// the threshold, it returns the oldest; otherwise it returns the oldest that meets the
        /// threshold. With no match the default pair's Key, null, is returned.
        /// </summary>
        private Channel GetTopPriorityChannel(ICaptureDevice device, bool allowPoorChannels, IEnumerable<Channel> candidateChannels)
        {
            var allowedChannels = new HashSet<Channel>(GetChannelsForDeviceAndChannelWidth(device));

            var sortedChannels = _channelLastVisited
                .Where(c => allowedChannels.Contains(c.Key))
                .Where(c => candidateChannels.Contains(c.Key) == false)
                .Where(c => _channelPriorities.ContainsKey(c.Key))
                .OrderBy(c => c.Value);

            if (allowPoorChannels == false || sortedChannels.Any(c => _channelPriorities[c.Key] >= _minDwellTimeMilliseconds) == false)
            {
                return sortedChannels.FirstOrDefault().Key;
            }

            var bestCandidateChannel = sortedChannels
                .FirstOrDefault(c => _channelPriorities[c.Key] >= _minDwellTimeMilliseconds);
            
            return bestCandidateChannel.Key;
        }
        
        /// <summary>
        /// Timer callback: the new priority is 0.7 times the old plus 0.3 times the packet count. A
        /// priority of 10 with 20 packets gives 7 + 6 = 13, and the count then returns to 0.
        /// </summary>
        private void RebalancePriorities(object state)
        {
            // Rebalance priorities
            foreach (var channel in _channelPriorities.Keys)
            {
                var packets = _channelPacketCounts[channel];
                var currentPriority = _channelPriorities[channel];
                var priority = 0.7f * currentPriority + 0.3f * packets;
                _channelPriorities[channel] = priority;
                _channelPacketCounts[channel] = 0;
            }
        }
        public void Dispose()
        {
            // The timer is released first, so no rebalance is started after the subscription goes.
            _priorityRebalanceTimer?.Dispose();
            _packetSubscription?.Dispose();
        }
        
        private void HandlePacket(PacketMetaData packet)
        {
            // Maps the radiotap frequency and width to a scheduler channel, giving null when none
            // matches.
            var channel = ChannelUtility.FromRadiotapFrequencyMHz(packet.FrequencyMHz, packet.ChannelWidth);
            if (channel == null)
            {
                Logger.Log($"Received a packet but could not associate it with a scheduler channel: {packet.FrequencyMHz} - {packet.ChannelWidth}");
                return;
            }
            
            // A channel's first packet adds the key with count 1; later packets add one
            // atomically.
            _channelPacketCounts.AddOrUpdate(channel, 1, (ch, count) => count + 1);
        }
    }
}
