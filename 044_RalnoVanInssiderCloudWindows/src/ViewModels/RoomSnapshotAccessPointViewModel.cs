/*
 * Carries the name, channel, channel utilization and RSSI of one access point, for display on a
 * room snapshot page.
 */
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Bssids;
using RalnoVan.Inssider.Cloud.Models;
using RalnoVan.Inssider.Perf.OUI;
using RalnoVan.Inssider.Perf.RateSets;
using RalnoVan.Inssider.Security;
using RalnoVan.WiFi.Core;

namespace RalnoVan.Inssider.Cloud.Windows.ViewModels
{
    /// <summary>
    /// Dumbed down AccessPoint for the snapshot room page
    /// </summary>
    public class RoomSnapshotAccessPointViewModel : NotificationObject
    {
        private string _name;
        private uint _channel;
        private double _channelUtilization;
        private int? _rssi;
        /// <summary>
        /// These are plain auto-properties, so assigning them raises no PropertyChanged, and
        /// bindings show the values present when they first read them.
        /// </summary>
        public string ItsName { get; set; }
        public uint ItsChannel { get; set; }
        public double ItsChannelUtilization { get; set; }
        public int? ItsRssi { get; set; }
    }
}
