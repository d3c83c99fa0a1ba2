using System;
using RalnoVan.WiSpy;

namespace Ralnovan.WiSpy
{
    /// <summary>
    /// Sweep settings reported by a networked device; they cannot be changed locally, so the step
    /// and read count setters do nothing.
    /// </summary>
    public partial class SweepSettingsNetwork : ISweepSettings, ICloneable
    {
        #region Members
        private const float LowBandFrequencyMax = 2600000000;

        private float _startFreqKhz;
        private float _stopFreqKhz;
        private uint _numPts;
        /// <summary>
        /// Read back in kHz.
        /// </summary>
        private float _freqResHz; // in Thousand of Hz
        private uint _bandwidth;
        private IDeviceCapabilities _capabilities;
        #endregion

        #region Properties

        public uint FilterBandwidthIndex
        {
            get { return _bandwidth; }
            set { _bandwidth = value; }
        }

        public float StartFrequency
        {
            get { return _startFreqKhz; }
            set { this._startFreqKhz = value; }
        }

        public float StopFrequency
        {
            get { return _stopFreqKhz; }
            set { this._stopFreqKhz = value; }
        }

        public uint NumberOfPoints
        {
            get { return _numPts; }
            set { this._numPts = value; }
        }

        public byte NumberOfReads
        {
            // Always 0; the setter ignores its value.
            get { return 0; }
            set { /* cannot change number of reads */ }
        }

        public float FreqResolution
        {
            get { return _freqResHz; }
            set { this._freqResHz = value; }
        }

        public void DecrementStepSize()
        {
            //Change not supported for network devices
        }

        public void IncrementStepSize()
        {
            //Change not supported for network devices
        }

        public float[] FilterBandwidths
        {
            // Throws when the capabilities are null, which happens for an unknown hardware
            // version.
            get { return _capabilities.FilterBandwidths; }
        }

        public TimeSpan SweepTime
        {
            //For network devices, assume the sweep can be calculated as
            //number of points * time for 1 point
            get { return TimeSpan.FromMilliseconds((float)NumberOfPoints * 0.5f); }
        }

        public IDeviceCapabilities Capabilities
        {
            get { return _capabilities; }
        }


        #endregion

        #region Constructors/Destructors

        /// <summary>
        /// For NONE and unknown versions the capabilities stay null.
        /// </summary>
        public SweepSettingsNetwork(HardwareVersion version)
        {
            _capabilities = null;
            switch(version)
            {
                case HardwareVersion.E24V2:
                    _capabilities = new Capabilities24x();
                    break;
                case HardwareVersion.E50V3:
                    _capabilities = new CapabilitiesDbx();
                    break;
                case HardwareVersion.E09V3:
                    _capabilities = new Capabilities900x();
                    break;
                case HardwareVersion.NONE:
                default:
                    _capabilities = null;
                    break;
            }

            if (_capabilities != null)
            {
                _capabilities.IsConfigurable = false;
            }
        }

        public SweepSettingsNetwork(IDeviceCapabilities capabilities)
        {
            _capabilities = capabilities;
            // Unlike the other constructor, a null argument throws here.
            _capabilities.IsConfigurable = false;
        }

        #endregion

        #region IClonable Members

        public object Clone()
        {
            // The clone shares the same capabilities object, so the array copy below copies that
            // array onto itself.
            SweepSettingsNetwork s = _capabilities != null
                ? new SweepSettingsNetwork(_capabilities)
                : new SweepSettingsNetwork(HardwareVersion.NONE);
            s.FreqResolution = this.FreqResolution;
            s.NumberOfPoints = this.NumberOfPoints;
            s.StartFrequency = this.StartFrequency;
            s.StopFrequency = this.StopFrequency;
            s.NumberOfReads = this.NumberOfReads;
            if (_capabilities != null)
                Array.Copy(this.FilterBandwidths, s.FilterBandwidths, this.FilterBandwidths.Length);
            s.FilterBandwidthIndex = this.FilterBandwidthIndex;
            return s;
        }

        #endregion
    }
}
