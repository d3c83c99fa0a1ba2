using System;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Models;

namespace RalnoVan.Capture.PcapReader.Services
{
    public static class ChannelSetScanInfoExtensions
    {
        /// <summary>
        /// Describes a completed pass over the given channels; the list is copied, so later
        /// changes by the scanner do not reach subscribers.
        /// </summary>
        public static ChannelSetScanCompletedEventArgs GetChannelSetScanInfo(this IEnumerable<uint> channels, ScannerTypes scannerType, DataSourceInfo dataSourceInfo, bool isLive)
        {
            return new ChannelSetScanCompletedEventArgs(DateTime.Now, scannerType, dataSourceInfo, isLive)
            {
                ItsChannels = channels == null ? new List<uint>() : new List<uint>(channels)
            };
        }
    }
}
