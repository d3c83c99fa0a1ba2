/*
 * Reports the fixed limits of one 2.4 GHz device model through IDeviceCapabilities: a 2.3–2.6 GHz
 * range, a single band, an RSSI scale and a table of filter bandwidths. Nearly every member
 * returns a constant. Only IsConfigurable is backed by a field, and that field starts out true.
 */
using System;
using RalnoVan.Core;
using RalnoVan.WiSpy;
using Ralnovan.WiSpy;

namespace RalnoVan.WiSpy {
    public class Capabilities24x : IDeviceCapabilities {
        #region IDeviceCapabilities Members

        public HardwareVersion Version {
            get { return HardwareVersion.WiSpy24x; }
        }

        public string Name {
            get {
                return "Wi-Spy 2.4x";
            }
        }

        public bool IsConfigurable {
            get { return _configurable; }
            set { _configurable = value; }
        }

        /// <summary>
        /// The offset and the step are returned as constants; this class does not apply them to any
        /// reading itself.
        /// </summary>
        public float AmplitudeOffset {
            get { return -134; }
        }

        public float AmplitudeResolution {
            get { return 0.5F; }
        }

        public int MinTypicalRssi {
            get { return 30; }
        }

        public int MaxRssi {
            get { return 255; }
        }

        public float FrequencyMin {
            get { return 2.3e9F; }
        }

        public float FrequencyMax {
            get { return 2.6e9F; }
        }

        public float ReferenceFrequency {
            get { return 27.0e6F; }
        }

        private bool _configurable = true;
        /// <summary>
        /// Fifteen entries, so valid positions run from 0 to 14, ordered from the widest (675) down
        /// to the narrowest (60.268).
        /// </summary>
        private float[] _filterBandwidths = new float[] {
            675F,
            562.5F,
            482.143F,
            421.875F,
            337.5F,
            281.25F,
            241.071F,
            210.938F,
            168.75F,
            140.625F,
            120.536F,
            105.469F,
            84.375F,
            70.312F,
            60.268F
        };

        /// <summary>
        /// Returns the field itself, not a copy, so writing into the array changes the table for
        /// every later caller.
        /// </summary>
        public float[] FilterBandwidths {
            get { return _filterBandwidths; }
        }

        public int NumBands {
            get { return 1; }
        }

        /// <summary>
        /// NumBands is fixed at 1, so the only index is 0, and the setter discards whatever is
        /// assigned.
        /// </summary>
        public int BandIndex {
            get {
                return 0;
            }
            set {}
        }

        public int MaxPoints {
            get { return 4096; }
        }

        public Single DefaultStartFrequency {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public Single DefaultFreqResolution {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public Single DefaultStopFrequency {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public uint DefaultFilterBandwidthIndex {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public byte DefaultNumberOfReads {
            get { return 6; }
        }

        public IDeviceCapabilities Capabilities {
            get { return null; }
        }

        #endregion
    }
}
