using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.Capture.Backend.Models
{
    /// <summary>
    /// The scheduler's constructor, channel score and per-width channel set.
    /// </summary>
    public partial class RoundRobinPriorityScheduler
    {
        /// <summary>
        /// A round robin of the devices over the given channels, each set of channels held for the scan time. Every
        /// channel starts at priority 0; the packets counted on it (unless maxPacketsPerChannel turns counting off)
        /// are folded into its priority once each scan time. The observed channels, when given, are the ones
        /// rechecked first.
        /// </summary>
        public RoundRobinPriorityScheduler(IReadOnlyDictionary<int, ICaptureDevice> devices, HashSet<Channel> channels, int maxPacketsPerChannel,
            int minDwellTimeMilliseconds, TimeSpan scanTime, HashSet<Channel> observedChannels)
        {
            ItsSelectedDevices = devices;
            _allKnownChannels = new HashSet<Channel>(channels);
            _observedChannels = observedChannels;
            _maxPacketsPerChannel = maxPacketsPerChannel;
            _minDwellTimeMilliseconds = minDwellTimeMilliseconds;
            _scanTimeMilliseconds = scanTime;
            _channelPacketCounts = new ConcurrentDictionary<Channel, int>(_allKnownChannels.ToDictionary(channel => channel, channel => 0));
            _channelPriorities = new ConcurrentDictionary<Channel, float>(_allKnownChannels.ToDictionary(channel => channel, channel => 0f));
            _channelLastVisited = new ConcurrentDictionary<Channel, DateTime>();
            _deviceRotationChannelIndex = new Dictionary<int, int>();
            _priorityRebalanceTimer = new Timer(RebalancePriorities, null, scanTime, scanTime);
        }

        /// <summary>
        /// The channel's priority negated, so that the busiest channel sorts first.
        /// </summary>
        private float GetChannelScore(Channel channel)
        {
            return _channelPriorities.TryGetValue(channel, out float priority) ? -priority : 0f;
        }

        /// <summary>
        /// The channels the device can tune (the channel tables hold one channel of each number, whatever its width).
        /// </summary>
        private List<Channel> GetChannelsForDeviceAndChannelWidth(ICaptureDevice device)
        {
            return device.ItsSupportedChannels.ToList();
        }
    }
}
