/*
 * Describes the fixed hardware limits of the Wi-Spy 2.4x analyser through IDeviceCapabilities, so
 * callers can range and size a scan without asking the device. Nearly every property returns a
 * constant. Only IsConfigurable is writable and keeps per-instance state. The sweep range is 2.3
 * GHz to 2.6 GHz in a single band, and the filter bandwidths come from a fixed table held in a
 * field.
 */
using System;

namespace Ralnovan.WiSpy
{
    public class Capabilities24x:IDeviceCapabilities
    {
        #region IDeviceCapabilities Members

        public HardwareVersion Version
        {
            get { return HardwareVersion.WiSpy24x; }
        }

        public string Name
        {
            get { return "Wi-Spy 2.4x"; }
        }

        /// <summary>
        /// Specify whether this device should start up in an auto mode where it immediately starts scanning 
        /// rather than waiting for a configuration to be received from the client.
        /// </summary>
        public bool IsConfigurable
        {
            // Backed by _configurable, which starts as true, so each new instance is configurable
            // until a caller sets it otherwise.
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

        /// <summary>
        /// The typical RSSI floor of 30 and the MaxRssi ceiling of 0xFF (255) bound the raw
        /// readings described for this model.
        /// </summary>
        public int MinTypicalRssi
        {
            get { return 30; }
        }//("minimum typical rssi")

        public int MaxRssi
        {
            get { return 0xFF; }
        }//("maximum rssi")

        public float FrequencyMin
        {
            get { return 2300000000.0f; }
        }//"Minimum Frequency (Hz)";

        public float FrequencyMax
        {
            get { return 2600000000.0f; }
        }//"Maximum Frequency (Hz)";

        public float ReferenceFrequency
        {
            get { return 27000000.0f; }
        }//("Center frequency of fixed resolution filters (Hz)");

        public float[] FilterBandwidths
        {
            // Hands out the field's own array rather than a copy, so an element changed by one
            // caller is seen by every later reader of this instance.
            get { return this._filterBandwidths; }
        }//("filter bandwidth (Hz)")

        public int NumBands
        {
            get { return 1; }
        }//("number of bands")

        public int BandIndex
        {
            // Always 0, and the setter discards its value, which matches NumBands being 1: there
            // is no other band to select.
            get { return 0; }// trivial single-band implementation
            set { }
        }//("current band")

        public int MaxPoints
        {
            get { return 4096; }
        }//("maximum supported data bins per sweep/unit")

        public float DefaultStartFrequency
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }//("Default Start Frequency (Hz)")

        public float DefaultFreqResolution
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        //("Default Frequency Resolution (Hz)")

        public float DefaultStopFrequency
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }
        //("Default Stop Frequency (Hz)")

        public uint DefaultFilterBandwidthIndex
        {
            get
            {
                throw new Exception("The method or operation is not implemented.");
            }
        }//("Default Filter Bandwidth")

        public byte DefaultNumberOfReads
        {
            get
            {
                // Returns 6 for every instance, the same value the 433x model uses.
                return 6;
            }
        }//("Default Number of Max Holds")

        #endregion

        private bool _configurable = true;
        /// <summary>
        /// Fifteen entries in descending order, so any index into this table must lie between 0 and
        /// 14.
        /// </summary>
        private float[] _filterBandwidths = new float[] { 675f, 562.5f, 482.143f, 421.875f, 337.5f,
                                                          281.25f, 241.071f, 210.938f, 168.75f, 
                                                          140.625f, 120.536f, 105.469f, 84.375f,
                                                          70.312f, 60.268f };

        public IDeviceCapabilities Capabilities
        {
            get { return null; }
        }
    }
}
