using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Core.Interfaces
{
    /// <summary>
    /// One client station; ItsBssidDetails is the BSSID it is associated with, if any.
    /// </summary>
    public interface IClientDetails : IBaseDeviceDetails
    {
        IBssidDetails ItsBssidDetails { get; set; }

        /// <summary>
        /// ItsBssidDetails under the pcap summary writer's name.
        /// </summary>
        IBssidDetails AssociatedBssid { get; }

        /// <summary>
        /// Bit 0 is set while the client is associated with a BSSID.
        /// </summary>
        int ConnectionStatus { get; }

        Channel ItsConnectedChannel { get; }

        /// <summary>
        /// ItsFirstSeenDateTime and ItsLastSeenDateTime under the 066 statistics view's names.
        /// </summary>
        DateTime FirstSeenDateTime { get; }
        DateTime LastSeenDateTime { get; }

        /// <summary>
        /// The number of ItsConnectedChannel, or 0 when the client is on no known channel.
        /// </summary>
        uint ItsConnectedChannelNumber { get; }

        DeviceCategories ItsDeviceCategory { get; set; }

        /// <summary>
        /// The client's IP address as text, null while none is known.
        /// </summary>
        string DeviceIpAddress { get; set; }

        /// <summary>
        /// What the client metadata file (049) restores: the user's alias, the make and model,
        /// and the name the client broadcasts.
        /// </summary>
        string Alias { get; set; }
        string DeviceMakeModel { get; set; }
        string Ssid { get; set; }

        /// <summary>
        /// ItsLastSeenTimeSpan becomes the given span.
        /// </summary>
        void UpdateLastSignalSince(TimeSpan sinceLastSignal);
    }
}
