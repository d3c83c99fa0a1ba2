/*
 * Declares an event whose payload lists the channel bands and the channels updated during one scan
 * cycle, with the channels keyed by integer.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;
using System;
using System.Collections.Generic;

namespace RalnoVan.WiFiAnalytics.Events
{
    public class ScanCycleCompletedEvent : BaseEvent<ScanCycleCompletedEventArgs> { }

    public class ScanCycleCompletedEventArgs : EventArgs
    {
        private HashSet<ChannelBand> mUpdatedBands;
        private Dictionary<int, ChannelDetails> mUpdatedChannels;

        public HashSet<ChannelBand> UpdatedBands { get => mUpdatedBands; set => mUpdatedBands = value; }
        public Dictionary<int, ChannelDetails> UpdatedChannels { get => mUpdatedChannels; set => mUpdatedChannels = value; }
        /// <summary>
        /// Returns 0 instead of throwing when UpdatedChannels has been set to null.
        /// </summary>
        public int ChannelCount => mUpdatedChannels?.Count ?? 0;

        /// <summary>
        /// Both collections start empty, so callers can add entries without first checking for
        /// null.
        /// </summary>
        public ScanCycleCompletedEventArgs()
        {
            UpdatedBands = new HashSet<ChannelBand>();
            UpdatedChannels = new Dictionary<int, ChannelDetails>();
        }

    }
}
