/*
 * Holds one access point's name, channel, channel utilization and nullable RSSI; these
 * auto-properties raise no change notifications.
 */
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.ViewModel
{
    public class RoomSnapshotAccessPointViewModel : NotificationObject
    {
        public string ItsName { get; set; }
        public uint ItsChannel { get; set; }
        public double ItsChannelUtilization { get; set; }
        public int? ItsRssi { get; set; }
    }
}
