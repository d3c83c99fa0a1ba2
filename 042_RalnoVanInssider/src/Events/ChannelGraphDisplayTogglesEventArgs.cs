/*
 * Event arguments holding four nullable display toggles for a channel graph, each a plain get/set
 * property over its own backing field.
 */
using System;

namespace RalnoVan.Inssider.Events
{
    public class ChannelGraphDisplayTogglesEventArgs : EventArgs
    {
        /// <summary>
        /// Each toggle is a bool?, so a receiver can tell a toggle left unset (null) from one
        /// explicitly set to false.
        /// </summary>
        private bool? _networkApsFlag;
        private bool? _apDensityFlag;
        private bool? _currentTraceFlag;
        private bool? _spectrumDensityFlag;

        public bool? ItsNetworkApsFlag
        {
            get { return _networkApsFlag; }
            set { _networkApsFlag = value; }
        }

        public bool? ItsApDensityFlag
        {
            get { return _apDensityFlag; }
            set { _apDensityFlag = value; }
        }

        public bool? ItsCurrentTraceFlag
        {
            get { return _currentTraceFlag; }
            set { _currentTraceFlag = value; }
        }

        public bool? ItsSpectrumDensityFlag
        {
            get { return _spectrumDensityFlag; }
            set { _spectrumDensityFlag = value; }
        }
    }
}
