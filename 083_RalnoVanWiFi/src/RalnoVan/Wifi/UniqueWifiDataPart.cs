using System;
using RalnoVan.Model.Wifi;

namespace RalnoVan.Wifi
{
    /// <summary>
    /// This class represents the data from a wifi data object that is uniqueue to it.
    /// </summary>
    public sealed partial class UniqueWifiDataPart
    {
        /// <summary>
        /// Only the signal values and the time are kept per reading. Everything else is reached
        /// through this reference.
        /// </summary>
        private IWifiData headerDataPart;
        private int rssi;
        private uint signalQuality;
        private DateTime timestamp;

        public IWifiData ItsHeaderDataPart
        {
            get { return headerDataPart; }
            set { headerDataPart = value; }
        }

        public int ItsRssi
        {
            get { return rssi; }
            set { rssi = value; }
        }

        public uint ItsSignalQuality
        {
            get { return signalQuality; }
            set { signalQuality = value; }
        }

        public DateTime ItsTimestamp
        {
            get { return timestamp; }
            set { timestamp = value; }
        }
    }
}
