/*
 * Describes the fixed hardware limits and sweep defaults of the Wi-Spy 900x through
 * IDeviceCapabilities. Most getters return a constant. IsConfigurable is a settable flag that
 * starts true. The default start and stop frequencies read FrequencyMin and FrequencyMax, so the
 * default sweep spans the whole range. BandIndex ignores writes and always reads 0, which fits the
 * single band reported by NumBands.
 */
using System;

namespace Ralnovan.WiSpy
{
    /// <summary>
    /// 900x Wi-Spy capabilities
    /// </summary>
    class Capabilities900x : IDeviceCapabilities
    {
        #region IDeviceCapabilities Members

        public HardwareVersion Version
        {
            get { return HardwareVersion.WiSpy900x; }
        }

        public string Name
        {
            get { return "Wi-Spy 900x"; }
        }

        private bool _configurable = true;
        public bool IsConfigurable
        {
            get { return _configurable; }
            set { _configurable = value; }
        }

        public float AmplitudeOffset
        {
            get { return -134.0f; }
        }

        public float AmplitudeResolution
        {
            get { return 0.5f; }
        }

        public int MinTypicalRssi
        {
            get { return 48; }
        }

        public int MaxRssi
        {
            get { return 255; }
        }

        public float FrequencyMin
        {
            get { return 783.0e6f; }
        }

        public float FrequencyMax
        {
            get { return 928.0e6f; }
        }

        public float ReferenceFrequency
        {
            get { return 24.0e6f; }
        }

        /// <summary>
        /// Sixteen bandwidths, ordered from widest to narrowest; the getter hands out this same
        /// array, so a caller who changes an entry changes it for this instance.
        /// </summary>
        private float[] _filterBandwidths = { 750f, 600f, 500f, 428.571f, 375f, 300f, 250f, 214.286f, 187.5f, 150f, 125f, 107.143f, 93.75f, 75f, 62.5f, 53.571f };

        public float[] FilterBandwidths
        {
            get { return _filterBandwidths; }
        }

        public int NumBands
        {
            get { return 1; }
        }

        public int BandIndex
        {
            get { return 0; }
            // Writes are discarded; with one band the index stays 0.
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
            get { return 328857; }
        }

        public float DefaultStopFrequency
        {
            get { return FrequencyMax; }
        }

        public uint DefaultFilterBandwidthIndex
        {
            // Index 5 picks 300 from FilterBandwidths, so this must stay below its length of 16.
            get { return 5;  }
        }

        public byte DefaultNumberOfReads
        {
            get { return 6; }
        }


        #endregion

    }
}
