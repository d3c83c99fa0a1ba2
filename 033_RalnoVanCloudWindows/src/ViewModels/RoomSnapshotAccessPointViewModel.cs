/*
 * Holds the name, channel number, channel utilization and optional signal strength of one access
 * point in a room snapshot. Each setter only stores its value and raises no change notification.
 */
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.Cloud.Windows.ViewModels
{
    public class RoomSnapshotAccessPointViewModel : NotificationObject
    {
        private string itsName;
        public string ItsName
        {
            get { return itsName; }
            set { itsName = value; }
        }

        private uint itsChannel;
        public uint ItsChannel
        {
            get { return itsChannel; }
            set { itsChannel = value; }
        }

        private double itsChannelUtilization;
        public double ItsChannelUtilization
        {
            get { return itsChannelUtilization; }
            set { itsChannelUtilization = value; }
        }

        /// <summary>
        /// Nullable, so a missing signal-strength reading can be kept as null rather than a number.
        /// </summary>
        private int? itsRssi;
        public int? ItsRssi
        {
            get { return itsRssi; }
            set { itsRssi = value; }
        }


    }
}
