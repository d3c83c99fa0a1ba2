/*
 * Holds the name, channel, channel utilization and optional signal strength of one access point in
 * a room snapshot, as plain auto-properties that raise no change notification.
 */
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    public class RoomSnapshotAccessPointViewModel : NotificationObject
    {
        #region Private Fields

        private string _name;

        private uint _channel;

        private double _channelUtilization;

        private int? _rssi;

        #endregion

        #region Properties

        public string ItsName { get; set; }

        public uint ItsChannel { get; set; }

        public double ItsChannelUtilization { get; set; }

        /// <summary>
        /// Nullable, so an access point can carry no signal-strength reading.
        /// </summary>
        public int? ItsRssi { get; set; }

        #endregion
    }
}
