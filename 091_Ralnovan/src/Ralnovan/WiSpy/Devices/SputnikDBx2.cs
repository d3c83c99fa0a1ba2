/*
 * Network sweep device whose connection and parsing come from Sputnik. It adds fixed defaults: a
 * 2.4 GHz start, a 372.925 kHz step over 256 points, dwell 100, filter index 3 and the DBx2
 * hardware version. The host string given to the constructor becomes both the connection target
 * and the initial name, and the name can be changed later. Sweep settings accept only
 * SweepSettingsV4, and Open reads them, so they must be assigned before Open.
 */
using System;
using RalnoVan.WiSpy.Capabilities;
using RalnoVan.WiSpy.Enums;
using ISweepSettings = RalnoVan.WiSpy.Interfaces.ISweepSettings;

namespace RalnoVan.WiSpy.Devices
{
    public sealed class SputnikDBx2 : Sputnik
    {
        private readonly float _itsAmplitudeOffsetDbm;

        private readonly float _itsAmplitudeResolutionDbm;

        private readonly byte _itsDefaultDitherSteps;

        private readonly byte _itsDefaultDwellTime;

        private readonly uint _itsDefaultFilterBandwidthIndex;

        private readonly float _itsDefaultStartFrequencyHz;

        private readonly float _itsDefaultStopFrequencyHz;

        private readonly byte _itsDefaultSweepConfigTag;

        protected IDeviceCapabilities _itsDeviceCapabilities;

        private readonly HardwareVersion _itsHardwareVersion;

        private readonly int _itsMaxRssi;

        private string _itsName;

        private readonly float _itsStepSizeHz;

        private ISweepSettings _itsSweepSettings;

        /// <summary>
        /// The base receives the fixed path "SputnikDBx2" rather than the host. The host goes into
        /// ItsHost, which Sputnik.Open connects to.
        /// </summary>
        public SputnikDBx2(string host)
            : base("SputnikDBx2")
        {
            ItsHost = host;
            _itsDeviceCapabilities = new CapabilitiesDbx2();
            _itsDefaultStartFrequencyHz = 2400000000;
            _itsStepSizeHz = 372.925e3f;
            // 255 steps span 256 points, so the stop frequency is about 2400000000 + 255 * 372925
            // = 2495095875 Hz.
            _itsDefaultStopFrequencyHz = _itsDefaultStartFrequencyHz + 255 * _itsStepSizeHz;
            _itsDefaultFilterBandwidthIndex = 3;
            // The default dwell is 100, much longer than the USB models in this namespace (TestDBx
            // uses 6 and WiSpy24I uses 4).
            _itsDefaultDwellTime = 100;
            _itsDefaultDitherSteps = 1;
            _itsDefaultSweepConfigTag = 0;
            _itsHardwareVersion = HardwareVersion.WiSpyDBx2;
            _itsAmplitudeResolutionDbm = 0.5f;
            _itsAmplitudeOffsetDbm = -134;
            _itsMaxRssi = 255;
            // Runs after ItsHost has been assigned, so the device's name starts out as its host
            // string.
            _itsName = ItsHost;
        }

        public override float ItsAmplitudeOffsetDbm
        {
            get { return _itsAmplitudeOffsetDbm; }
        }

        public override float ItsAmplitudeResolutionDbm
        {
            get { return _itsAmplitudeResolutionDbm; }
        }

        public override byte ItsDefaultDitherSteps
        {
            get { return _itsDefaultDitherSteps; }
        }

        public override byte ItsDefaultDwellTime
        {
            get { return _itsDefaultDwellTime; }
        }
        public override uint ItsDefaultFilterBandwidthIndex
        {
            get { return _itsDefaultFilterBandwidthIndex; }
        }

        public override float ItsDefaultStartFrequencyHz
        {
            get { return _itsDefaultStartFrequencyHz; }
        }

        public override float ItsDefaultStopFrequencyHz
        {
            get { return _itsDefaultStopFrequencyHz; }
        }

        public override byte ItsDefaultSweepConfigTag
        {
            get { return _itsDefaultSweepConfigTag; }
        }

        public override IDeviceCapabilities ItsDeviceCapabilities
        {
            get { return _itsDeviceCapabilities; }
        }

        public override HardwareVersion ItsHardwareVersion
        {
            get { return _itsHardwareVersion; }
        }

        public override int ItsMaxRssi
        {
            get { return _itsMaxRssi; }
        }

        /// <summary>
        /// Unlike TestDBx and WiSpy24I, the setter stores the value, so the name can be changed
        /// after construction.
        /// </summary>
        public override string ItsName
        {
            get { return _itsName; }
            set { _itsName = value; }
        }

        public override float ItsStepSizeHz
        {
            get { return _itsStepSizeHz; }
        }

        /// <summary>
        /// The getter returns null until a value has been assigned. Sputnik.Open and the frame
        /// parser read fields from it, so it must be set first.
        /// </summary>
        public override ISweepSettings ItsSweepSettings
        {
            get { return _itsSweepSettings; }
            set
            {
                // "as" yields null both for null and for any other ISweepSettings type. Either
                // case throws below, so the field never holds a non-V4 object.
                SweepSettingsV4 settings = value as SweepSettingsV4;
                if (settings == null)
                {
                    throw new ApplicationException("Invalid settings type for device.");
                }
                _itsSweepSettings = settings;
            }
        }
    }
}
