using System;
using RalnoVan.Inssider.Cloud.Models;

namespace RalnoVan.Cloud.Windows.Services
{
    /// <summary>
    /// Channel figures as the room cards show them.
    /// </summary>
    public static class ChannelManager
    {
        /// <summary>
        /// The channel's measured utilization as a percentage, kept within 0 to 100.
        /// </summary>
        public static double NormalizeUtilization(ChannelUtilizationSnapshot channelUtilizationSnapshot)
        {
            return Math.Max(0, Math.Min(100, channelUtilizationSnapshot.ItsUtilization));
        }
    }
}
