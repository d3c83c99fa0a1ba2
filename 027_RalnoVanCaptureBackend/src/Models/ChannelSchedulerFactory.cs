using System;
using System.Collections.Generic;
using RalnoVan.Capture.Backend.Interfaces;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.Capture.Backend.Models
{
    /// <summary>
    /// Makes the scheduler with which the monitor schedulers cycle their spare devices over the channels left over.
    /// </summary>
    public static class ChannelSchedulerFactory
    {
        public static IChannelScheduler CreateScheduler(IReadOnlyDictionary<int, ICaptureDevice> devices, HashSet<Channel> channels, int maxPacketsPerChannel,
            int minDwellTimeMilliseconds, TimeSpan scanTime, HashSet<Channel> observedChannels)
        {
            return new RoundRobinPriorityScheduler(devices, channels, maxPacketsPerChannel, minDwellTimeMilliseconds, scanTime, observedChannels);
        }
    }
}
