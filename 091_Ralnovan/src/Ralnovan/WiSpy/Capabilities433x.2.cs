using System;
using Ralnovan.WiSpy;

namespace RalnoVan.WiSpy
{
    /// <summary>
    /// Fixed hardware limits and defaults for the 433x model; frequencies are in Hz and bandwidths
    /// in kHz.
    /// </summary>
    class Capabilities433x : Ralnovan.WiSpy.IDeviceCapabilities
    {
        private bool _configurable = true;
        /// <summary>
        /// Each bandwidth is 3000 divided by its bin size, e.g. bin size 7 gives 428.571;
        /// DefaultFilterBandwidthIndex points into this array.
        /// </summary>
        private float[] _filterBandwidths = {
             750.000F, // bin size 4
             600.000F, // bin size 5
             500.000F, // bin size 6
             428.571F, // bin size 7
             375.000F, // bin size 8
             300.000F, // bin size 10
             250.000F, // bin size 12
             214.286F, // bin size 14
             187.500F, // bin size 16
             150.000F, // bin size 20
             125.000F, // bin size 24
             107.143F, // bin size 28
              93.750F, // bin size 32
              75.000F, // bin size 40
              62.500F, // bin size 48
              53.571F, // bin size 56
        };

        #region IDeviceCapabilities Members

        public HardwareVersion Version
        {
            get { return HardwareVersion.WiSpy433x; }
        }

        public string Name
        {
            get { return "Wi-Spy 433x"; }
        }

        public bool IsConfigurable
        {
            get
            {
                return _configurable;
            }
            set
            {
                _configurable = value;
            }
        }

        public float AmplitudeOffset
        {
            // dBm = AmplitudeOffset + raw * AmplitudeResolution, e.g. a raw value of 48 gives -134
            // + 24 = -110.
            get { return -134.0F; }
        }

        public float AmplitudeResolution
        {
            get { return 0.5F; }
        }

        public Int32 MinTypicalRssi
        {
            get { return 48; }
        }

        public Int32 MaxRssi
        {
            get
            {
                return 255;
            }
        }

        public float FrequencyMin
        {
            get { return 300000000; }
        }

        public float FrequencyMax
        {
            get { return 464000000; }
        }

        public float ReferenceFrequency
        {
            get { return 24000000; }
        }

        public Single[] FilterBandwidths
        {
            get { return _filterBandwidths; }
        }

        public Int32 NumBands
        {
            get { return 1; }
        }

        /// <summary>
        /// A single-band model: the index is always 0 and setting it does nothing.
        /// </summary>
        public Int32 BandIndex
        {
            get
            {
                return 0;
            }
            set { }
        }

        public int MaxPoints
        {
            get { return 4096; }
        }

        public float DefaultStartFrequency
        {
            get { return FrequencyMin; }
        }

        public float DefaultFreqResolution
        {
            get { return 328857.0F; }
        }

        public float DefaultStopFrequency
        {
            get { return FrequencyMax; }
        }

        public UInt32 DefaultFilterBandwidthIndex
        {
            // Index 5 in FilterBandwidths, which is 300 kHz.
            get { return 5; }
        }

        public Byte DefaultNumberOfReads
        {
            get { return 6; }
        }

        #endregion
    }
}
