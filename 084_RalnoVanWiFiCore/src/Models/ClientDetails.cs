using System;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Interfaces;

namespace RalnoVan.WiFi.Core.Models
{
    /// <summary>
    /// A client station heard on the air. Its channel is that of the BSSID it is associated
    /// with.
    /// </summary>
    public class ClientDetails : BaseDeviceDetails, IClientDetails
    {
        public ClientDetails(IMacAddress macAddress, string vendor) : base(macAddress, vendor)
        {
        }

        public IBssidDetails ItsBssidDetails { get; set; }

        public IBssidDetails AssociatedBssid => ItsBssidDetails;

        public int ConnectionStatus => ItsBssidDetails == null ? 0 : 1;

        public DeviceCategories ItsDeviceCategory { get; set; }

        public DateTime FirstSeenDateTime => ItsFirstSeenDateTime;
        public DateTime LastSeenDateTime => ItsLastSeenDateTime;

        public string DeviceIpAddress { get; set; }

        public string Alias { get; set; }
        public string DeviceMakeModel { get; set; }
        public string Ssid { get; set; }

        public Channel ItsConnectedChannel
        {
            get { return ItsBssidDetails?.ItsChannelInfo?.ItsChannel; }
        }

        public uint ItsConnectedChannelNumber
        {
            get { return ItsConnectedChannel?.ChannelNumber ?? 0; }
        }

        /// <summary>
        /// Whether the client was associated at the end of the selected time range: it has a
        /// BSSID and had been heard by then.
        /// </summary>
        public bool ItsAssociatedAtRangeEndFlag { get; private set; }

        public void UpdateAssociationForTime(DateTime endTime)
        {
            ItsAssociatedAtRangeEndFlag = ItsBssidDetails != null && ItsFirstSeenDateTime <= endTime;
        }

        public void UpdateLastSignalSince(TimeSpan sinceLastSignal)
        {
            ItsLastSeenTimeSpan = sinceLastSignal;
        }

        public override string ToString()
        {
            return ItsMacAddress == null ? string.Empty : ItsMacAddress.ToString();
        }
    }
}
