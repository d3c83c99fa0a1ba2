using System;

namespace Ralnovan.WiSpy
{
    /// <summary>
    /// Fixed limits and defaults for the Wi-Spy 2.4i model, covering 2.3 to 2.7 GHz.
    /// </summary>
    class Capabilities24i : IDeviceCapabilities
    {
        private bool _configurable = true;

        /// <summary>
        /// Bandwidths are in kHz, from widest to narrowest; FilterBandwidth's nearest-match search
        /// depends on this order.
        /// </summary>
        private float[] _filterBandwidths = { 750.0f, 600.0f, 500.0f, 428.571f, 
										375.0f,  300.0f,  250.0f, 214.286f,
										187.5f,  150.0f,  125.0f, 107.143f,
										93.75f,  75.0f,   62.5f,  53.571f };

        #region IDeviceCapabilities Members

        public HardwareVersion Version
        {
            get { return HardwareVersion.WiSpy24i; }
        }

        public string Name
        {
            get { return "Wi-Spy 2.4i"; }
        }

        public bool IsConfigurable
        {
            get { return _configurable; }
            set { _configurable = value; }
        }

        #region Devices convert rssi to amplitude in different ways. This gives the offset and res for other devices

        public float AmplitudeOffset
        {
            get { return -134.0f; }
        }

        public float AmplitudeResolution
        {
            get { return 0.5f; }
        }

        #endregion

        public int MinTypicalRssi
        {
            get { return 58; }
        }

        public int MaxRssi
        {
            get { return 255; }
        }

        #region Control Parameters

        #region Frequency

        public float FrequencyMin
        {
            get { return 2.3e9f; }
        }

        public float FrequencyMax
        {
            get { return 2.7e9f; }
        }

        public float ReferenceFrequency
        {
            // The 24 MHz reference sets the frequency and resolution step sizes in SweepSettings.
            get { return 24e6f; }
        }

        #endregion

        #region Filter Bandwidth

        public float[] FilterBandwidths 
        {
            get { return _filterBandwidths; }
        }
        #endregion

        #region Band

        public int NumBands
        {
            get { return 1; }
        }

        /// <summary>
        /// This model has a single band, so setting the index does nothing.
        /// </summary>
        public int BandIndex
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }
        #endregion

        #region Sweep

        public int MaxPoints
        { 
            get 
            { 
                return 4096; 
            } 
        }

        #endregion
        #endregion

        #region Default sweep settings

        public float DefaultStartFrequency
        {
            get { return 2.4e9f; }
        }

        public float DefaultFreqResolution
        {
            // With the 24 MHz reference this codes exactly to about 372.8 kHz.
            get { return 372803; }
        }

        public float DefaultStopFrequency
        {
            get { return 2.495e9f; }
        }

        public uint DefaultFilterBandwidthIndex
        {
            get { return 3; }
        }

        public byte DefaultNumberOfReads
        {
            get { return 3; }
        }

        #endregion

        #endregion
    }
}
