using System;
using Ralnovan.WiSpy;

namespace RalnoVan.WiSpy
{
    public class CapabilitiesDbx : IDeviceCapabilities
    {
        /// <summary>
        /// Index 0 is the 2.3–2.6 GHz band and index 1 the 4.9–6.0 GHz band; all per-band arrays
        /// follow the same order.
        /// </summary>
        private float[] _frequencyMin = { 2300000000f, 4900000000f };
        private float[] _frequencyMax = { 2600000000f, 6000000000f };
        private float[] _referenceFreq = { 26000000f, 24000000f };

        /// <summary>
        /// Starts on band 1, so a new instance reports the 4.9–6.0 GHz range.
        /// </summary>
        private int _band = 1;
        private bool _configurable = true;

        /// <summary>
        /// Each band's widths fall in the same ratios from the top value, matching its own
        /// reference frequency.
        /// </summary>
        readonly private float[] _band0FilterBandwidths = { 650, 541.667f, 464.286f, 406.25f, 325, 270.833f, 232.143f, 203.125f, 162.5f, 135.417f, 116.071f, 101.563f, 81.25f, 67.708f, 58.036f };
        readonly private float[] _band1FilterBandwidths = { 600f, 500f, 428.571f, 375f, 300f, 250f, 214.286f, 187.5f, 150f, 125f, 107.143f, 93.75f, 75f, 62.5f, 53.571f };

        public HardwareVersion Version
        {
            get { return HardwareVersion.WiSpyDBx; }
        }

        public string Name
        {
            get { return "Wi-Spy DBx"; }
        }

        public bool IsConfigurable
        {
            get { return _configurable; }
            set { _configurable = value; }
        }

        /// <summary>
        /// Amplitude offset common to all devices.
        /// </summary>
        public float AmplitudeOffset
        {
            get { return -134f; }
        }

        /// <summary>
        /// Amplitude resolution common to all devices.
        /// </summary>
        public float AmplitudeResolution
        {
            get { return 0.5f; }
        }

        /// <summary>
        /// Minimum RSSI level typically seen.
        /// </summary>
        public int MinTypicalRssi
        {
            get { return 58; }
        }

        /// <summary>
        /// Maximum RSSI level.
        /// </summary>
        public int MaxRssi
        {
            get { return 0xff; }
        }

        public float FrequencyMin
        {
            get { return _frequencyMin[_band]; }
        }

        public float FrequencyMax
        {
            get { return _frequencyMax[_band]; }
        }

        /// <summary>
        /// Get the reference frequency for the current band.
        /// </summary>
        public float ReferenceFrequency
        {
            get
            {
                return _referenceFreq[_band];
            }
        }

        public float[] FilterBandwidths
        {
            get
            {
                switch (_band)
                {
                    case 0:
                        return _band0FilterBandwidths;
                    case 1:
                    default:
                        // Any band other than 0 uses the band 1 table.
                        return _band1FilterBandwidths;
                }
            }
        }

        /// <summary>
        /// Number of bands available for this device.
        /// </summary>
        public int NumBands
        {
            get { return 2; }
        }

        /// <summary>
        /// Current band being used.
        /// </summary>
        public int BandIndex
        {
            get
            {
                return _band;
            }

            set
            {
                // Only 0 and 1 are accepted; anything else throws and leaves the band unchanged.
                if (value >= 0 && value < NumBands)
                    _band = value;
                else
                    throw new Exception("Invalid Frequency Band");
            }
        }

        /// <summary>
        /// Maximum number of points supported.
        /// </summary>
        public int MaxPoints
        {
            get { return 4096; }
        }

        /// <summary>
        /// The suggested starting frequency.
        /// </summary>
        public float DefaultStartFrequency
        {
            get { return 5100000000; }
        }

        /// <summary>
        /// Frequency resolution resulting from the default start and stop frequencies and number of points.
        /// </summary>
        public float DefaultFreqResolution
        {
            // With 1024 points this gives a stop frequency of about 5.483 GHz (5.1 GHz + 1024 ×
            // 374268 Hz ≈ 5483250432 Hz).
            get { return 374268f; }
        }

        public float DefaultStopFrequency
        {
            // Uses a fixed 1024 points, not MaxPoints.
            get { return DefaultStartFrequency + ((1024) * DefaultFreqResolution); }
        }

        /// <summary>
        /// The suggested bandwidth index
        /// </summary>
        public uint DefaultFilterBandwidthIndex
        {
            // Index into FilterBandwidths: 300 kHz on band 1 or 325 kHz on band 0.
            get { return 4; }
        }

        /// <summary>
        /// Number of reads per sweep
        /// </summary>
        public byte DefaultNumberOfReads
        {
            get { return 8; }
        }
    }
}
