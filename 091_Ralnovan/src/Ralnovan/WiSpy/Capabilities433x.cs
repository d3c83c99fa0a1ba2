/*
 * Describes the Wi-Spy 433x analyser's fixed limits and scan defaults through IDeviceCapabilities,
 * covering 300 MHz to 464 MHz in one band. The default start and stop frequencies are read from
 * the range properties rather than stated separately, so changing FrequencyMin or FrequencyMax
 * moves the default scan with them. The class is internal, so only its own assembly can create it.
 */
using System;

namespace Ralnovan.WiSpy
{
    internal class Capabilities433x:IDeviceCapabilities
	{
        #region IDeviceCapabilities Members

        public HardwareVersion Version
        {
            get { return HardwareVersion.WiSpy433x; }
        }

        public string Name
        {
            get { return "Wi-Spy 433x"; }
        }

        /// <summary>
        /// Specify whether this device should start up in an auto mode where it immediately starts scanning 
        /// rather than waiting for a configuration to be received from the client.
        /// </summary>
        public bool IsConfigurable
        {
            // Backed by _configurable, which starts as true.
            get
            {
                return this._configurable;
            }
            set
            {
                this._configurable = value;
            }
        }

        public float AmplitudeOffset
        {
            get { return -134.0f; }
        }//"amplitude offset (dBm)"

        public float AmplitudeResolution
        {
            get { return 0.5f; }
        }//("amplitude resolution (dB)")

        public int MinTypicalRssi
        {
            // Higher than the 2.4x model's 30, so this model's typical RSSI floor starts at 48 of
            // the 0 to 255 range given by MaxRssi.
            get { return 48; }
        }//("minimum typical rssi")

        public int MaxRssi
        {
            get { return 0xFF; }
        }//("maximum rssi")

        public float FrequencyMin
        {
            get { return 300000000.0f; }
        }//"Minimum Frequency (Hz)";

        public float FrequencyMax
        {
            get { return 464000000.0f; }
        }//"Maximum Frequency (Hz)";

        public float ReferenceFrequency
        {
            get { return 24000000.0f; }
        }//("Center frequency of fixed resolution filters (Hz)");

        public float[] FilterBandwidths
        {
            get { return this._filterBandwidths; }
        }//("filter bandwidth (Hz)")

        public int NumBands
        {
            get { return 1; }
        }//("number of bands")

        public int BandIndex
        {
            get{ return 0;}// trivial single-band implementation
            set{}
        }//("current band")

        public int MaxPoints
        {
            get { return 4096; }
        }//("maximum supported data bins per sweep/unit")

        public float DefaultStartFrequency
        {
            get 
            {
                // Reads FrequencyMin through the property, so the default start is 300,000,000 Hz.
                return this.FrequencyMin;
            }
        }//("Default Start Frequency (Hz)")

        public float DefaultFreqResolution
        {
            get
            {
                return 328857.0f;
            }
        }//("Default Frequency Resolution (Hz)")

        public float DefaultStopFrequency
        {
            get 
            {
                return this.FrequencyMax;
            }
        }//("Default Stop Frequency (Hz)")

        public uint DefaultFilterBandwidthIndex
        {
            get
            {
                // If used as an index into _filterBandwidths, 5 selects 300f of its 16 entries.
                return 5;
            }
        }//("Default Filter Bandwidth")

        public byte DefaultNumberOfReads
        {
            get
            {
                return 6;
            }
        }//("Default Number of Max Holds")

        #endregion

        private bool _configurable = true;
        /// <summary>
        /// Sixteen descending entries, one more than the 2.4x table. FilterBandwidths returns this
        /// same array instance each time, so callers share it and can alter it.
        /// </summary>
        private float[] _filterBandwidths = new float[] { 750f, 600f, 500f, 428.571f, 375f, 300f, 
            250f, 214.286f, 187.5f, 150f, 125f, 107.143f, 93.75f, 75f, 62.5f, 53.571f };
    }
}
