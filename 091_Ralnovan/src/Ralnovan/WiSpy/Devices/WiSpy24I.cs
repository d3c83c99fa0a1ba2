/*
 * USB device on the WiSpyV3 base with fixed 2.4i characteristics. It uses Capabilities24I, a 2.4
 * GHz start and a 372.549 kHz step over 256 points. Its default dwell is 4, its filter index is 3,
 * and it reports a -134 dBm offset with a 0.5 dB resolution. The hardware version comes from the
 * caller. The name is fixed, and each construction advances the shared _instanceNumber counter to
 * label the Description.
 */
using RalnoVan.Diagnostics;
using RalnoVan.WiSpy.Capabilities;
using RalnoVan.WiSpy.Enums;

namespace RalnoVan.WiSpy.Devices
{
    public sealed class WiSpy24I : WiSpyV3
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

        private readonly Logger _itsLogger;

        private readonly int _itsMaxRssi;

        private readonly string _itsName;

        private readonly float _itsStepSizeHz;

        /// <summary>
        /// The path is handed to the WiSpyV3 base. The hardware version is stored as given, while
        /// capabilities and every other constant are fixed here.
        /// </summary>
        public WiSpy24I(string path, HardwareVersion myHardwareVersion)
            : base(path)
        {
            _itsLogger = new Logger(this);
            _itsDeviceCapabilities = new Capabilities24I();
            _itsDefaultStartFrequencyHz = 2400000000;
            // The step is 372.549 kHz, slightly smaller than the 372.925 kHz used by TestDBx and
            // SputnikDBx2. The stop frequency therefore lands about 96 kHz lower after 255 steps.
            _itsStepSizeHz = 372.549e3f;
            // 2400000000 + 255 * 372549 is about 2495000000 Hz, so 256 readings cover roughly 95
            // MHz.
            _itsDefaultStopFrequencyHz = _itsDefaultStartFrequencyHz + 255 * _itsStepSizeHz;
            _itsDefaultFilterBandwidthIndex = 3;
            // The default dwell of 4 is the shortest among the devices in this namespace.
            _itsDefaultDwellTime = 4;
            _itsDefaultDitherSteps = 1;
            _itsDefaultSweepConfigTag = 0;
            _itsHardwareVersion = myHardwareVersion;
            _itsAmplitudeResolutionDbm = 0.5f;
            _itsAmplitudeOffsetDbm = -134;
            _itsMaxRssi = 255;
            _itsName = "Wi-Spy 2.4i";

            // The counter is incremented before formatting, so successive instances read "Wi-Spy
            // 2.4i [n]" with a rising n.
            Description = string.Format("{0} [{1}]", _itsName, ++_instanceNumber);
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

        protected override Logger ItsLogger
        {
            get { return _itsLogger; }
        }

        public override int ItsMaxRssi
        {
            get { return _itsMaxRssi; }
        }

        public override string ItsName
        {
            get { return _itsName; }
            // Assignments are ignored, so the name stays "Wi-Spy 2.4i".
            set { }
        }

        public override float ItsStepSizeHz
        {
            get { return _itsStepSizeHz; }
        }
    }
}
