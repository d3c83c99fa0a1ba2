using System;
using Ralnovan.WiSpy;

namespace RalnoVan.WiSpy
{
    /// <summary>
    /// Provides an abstraction of the Wi-Spy V1 device capabilities.
    /// </summary>
    internal class CapabilitiesV1: IDeviceCapabilities
    {
        #region PRIVATE MEMBERS
        
        /// <summary>
        /// A single bandwidth, matching DefaultFilterBandwidthIndex 0.
        /// </summary>
        private float[] _filterBandwidths = { 500f };

        #endregion

        /// <summary>
        /// Gets the hardware version for this device.
        /// </summary>
        public HardwareVersion Version
        {
            get
            {
                return HardwareVersion.WiSpyV1;
            }
        }

        /// <summary>
        /// Gets the name of this device.
        /// </summary>
        public string Name
        {
            get
            {
                return "Wi-Spy V1";
            }
        }

        /// <summary>
        /// Specifies whether the device can be configured for an arbitrary frequency 
        /// range.  This is true for the WiSpy2.0 and derivatives and false for the
        /// WiSpy1.0.  This imposes a frequency range limitation throughout this app.
        /// </summary>
        public bool IsConfigurable
        {
            get
            {
                return false;
            }

            // Writes are ignored; the V1 range is fixed.
            set
            {
            }
        }

        /// <summary>
        /// Gets the amplitude offset for this device.
        /// </summary>
        public float AmplitudeOffset
        {
            get
            {
                // go from raw amplitude to dBm
                // It is derived from the Amplitude calibration in the Windows
                // Wi-Spy test app SACCompatibility.cs
                return -97.0f;
            }
        }

        /// <summary>
        /// Gets the amplitude resolution for this device.
        /// </summary>
        public float AmplitudeResolution
        {
            get
            {
                return 1.5f;
            }
        }

        /// <summary>
        /// Gets the minimum typical rssi value for this device.
        /// </summary>
        public int MinTypicalRssi
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// Gets the maximum rssi value for this device.
        /// </summary>
        public int MaxRssi
        {
            get
            {
                // Raw values run 0 to 31, so the highest reading is 31 × 1.5 − 97 = −50.5 dBm.
                return 31;
            }
        }

        /// <summary>
        /// Gets the minimum frequency for this device.
        /// </summary>
        public float FrequencyMin
        {
            get
            {
                return 2.400e9f;
            }
        }

        /// <summary>
        /// Gets the maximum frequency for this device.
        /// </summary>
        public float FrequencyMax
        {
            get
            {
                // 2.400 to 2.483 GHz at the 1 MHz default step covers 83 MHz, within MaxPoints 84.
                return 2.483e9f;
            }
        }

        /// <summary>
        /// Gets the reference frequency for this device.
        /// </summary>
        public float ReferenceFrequency
        {
            get
            {
                return 13e6f;
            }
        }

        /// <summary>
        /// Gets the filter bandwidths for this device.
        /// </summary>
        public float[] FilterBandwidths
        {
            get
            {
                return _filterBandwidths;
            }
        }

        /// <summary>
        /// Gets the number of frequency bands for this device.
        /// </summary>
        public int NumBands
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// Gets or sets the band index for this device.
        /// </summary>
        public int BandIndex
        {
            get
            {
                return 0;
            }

            // Only one band, so writes are ignored.
            set
            {
            }
        }

        /// <summary>
        /// Gets the maximum number of points for this device.
        /// </summary>
        public int MaxPoints
        {
            get
            {
                return 84;
            }
        }

        //Sweep settings
        /// <summary>
        /// Gets the **default** start frequncy for this device
        /// </summary>
        public float DefaultStartFrequency
        {
            get
            {
                return FrequencyMin;
            }
        }
        /// <summary>
        /// Gets the **default** for the frequency resolution.
        /// </summary>
        public float DefaultFreqResolution
        {
            get
            {
                return 1e6f;
            }
        }
        /// <summary>
        /// Gets the **default** for the stop frequency for this device
        /// </summary>
        public float DefaultStopFrequency
        {
            get
            {
                return FrequencyMax;
            }
        }
        /// <summary>
        /// Gets the **default** for the selected filter bandwidth index for this device.
        /// </summary>
        public uint DefaultFilterBandwidthIndex
        {
            get
            {
                return 0;
            }
        }
        /// <summary>
        /// Gets the **default** for the number of reads this device
        /// </summary>
        public byte DefaultNumberOfReads
        {
            get
            {
                return 1;
            }
        }
    }
}
