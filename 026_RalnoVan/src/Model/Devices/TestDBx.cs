/*
 * Describes a test device with the DBx sweep constants: 2.4 GHz start, 372.925 kHz steps over 256
 * readings, and 0.5 dBm per RSSI step from -134 dBm. It never opens hardware. The constructor sets
 * each readonly field once, the overriding properties only return them, and Open and Close are
 * empty, so nothing has to be called in a set order before the values are read.
 */
using RalnoVan.WiSpy.Capabilities;

namespace RalnoVan.Model.Devices
{
    public sealed class TestDBx : WiSpyV3
    {
        #region Fields (32)

        private readonly float _myDefaultStartFrequencyHz;
        private readonly float _myStepSizeHz;
        private readonly float _myDefaultStopFrequencyHz;
        private readonly uint _myDefaultFilterBandwidthIndex;
        private readonly byte _myDefaultReadingsPerStep;
        private readonly HardwareVersion _myHardwareVersion;
        private readonly float _myAmplitudeResolutionDbm;
        private readonly float _myAmplitudeOffsetDbm;
        private readonly int _myMaxRssi;
        private readonly string _myName;
        
        /// <summary>
        /// Protected and not readonly, unlike the fields above. The constructor assigns it a
        /// CapabilitiesDbx once, and MyDeviceCapabilities returns it.
        /// </summary>
        protected IDeviceCapabilities _myDeviceCapabilities;

        #endregion Fields

        #region Constructors (1)

        /// <summary>
        /// The path goes to the base class unchanged. myHardwareVersion is stored as given, so the
        /// caller chooses which version this device reports.
        /// </summary>
        public TestDBx(string path, HardwareVersion myHardwareVersion)
            : base(path)
        {
            _myDeviceCapabilities = new CapabilitiesDbx();
            _myDefaultStartFrequencyHz = 2.4e9f;
            _myStepSizeHz = 372.925e3f;
            // Covers 256 readings, indices 0 to 255: 2.4e9 + 255 * 372925 = 2495095875 Hz,
            // held as a float and therefore rounded.
            _myDefaultStopFrequencyHz = _myDefaultStartFrequencyHz + 255 * _myStepSizeHz;
            _myDefaultFilterBandwidthIndex = 3;
            _myDefaultReadingsPerStep = 6;
            _myHardwareVersion = myHardwareVersion;
            // Amplitude in dBm is the offset plus resolution times RSSI. RSSI 0 gives -134 dBm,
            // and the maximum RSSI of 255 gives -134 + 127.5 = -6.5 dBm.
            _myAmplitudeResolutionDbm = 0.5f;
            _myAmplitudeOffsetDbm = -134f;
            _myMaxRssi = 255;
            // A fixed literal, unlike the localized names of the other devices.
            _myName = "WiSpy DBx";

            // The instance counter is pre-incremented before formatting, so each new device gets
            // the next number. For example, counter 2 becomes 3 and the description is "WiSpy DBx
            // @ 3".
            Description = string.Format("{0} @ {1}", _myName, ++_instanceNumber);
        }

        #endregion Constructors

        #region Properties (8)

        public override float MyDefaultStartFrequencyHz { get { return _myDefaultStartFrequencyHz; } }

        public override float MyStepSizeHz { get { return _myStepSizeHz; } }

        public override float MyDefaultStopFrequencyHz { get { return _myDefaultStopFrequencyHz; } }

        public override uint MyDefaultFilterBandwidthIndex { get { return _myDefaultFilterBandwidthIndex; } }

        public override byte MyDefaultReadingsPerStep { get { return _myDefaultReadingsPerStep; } }

        public override HardwareVersion MyHardwareVersion { get { return _myHardwareVersion; } }

        public override float MyAmplitudeResolutionDbm { get { return _myAmplitudeResolutionDbm; } }

        public override float MyAmplitudeOffsetDbm { get { return _myAmplitudeOffsetDbm; } }

        public override int MyMaxRssi { get { return _myMaxRssi; } }

        public override string MyName { get { return _myName; } }

        public override IDeviceCapabilities MyDeviceCapabilities { get { return _myDeviceCapabilities; } }

        #endregion Properties

        #region Methods (2)

        /// <summary>
        /// Test device, opening it does nothing
        /// </summary>
        public override void Open()
        {
        }

        /// <summary>
        /// Empty, like Open, because no handle or thread is ever created.
        /// </summary>
        public override void Close()
        {
        }

        #endregion Methods
    }
}
