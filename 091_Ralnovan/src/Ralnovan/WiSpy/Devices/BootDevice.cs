using RalnoVan.Diagnostics;
using RalnoVan.WiSpy.Capabilities;
using RalnoVan.WiSpy.Enums;
using ISweepSettings = RalnoVan.WiSpy.Interfaces.ISweepSettings;
namespace RalnoVan.WiSpy.Devices
{
    /// <summary>
    /// A representation of a bootloader interface to a WiSpy DBx
    /// </summary>
    public sealed class BootDevice : UsbDevice
    {
        #region Member data

        readonly Logger _itsLogger;
        readonly HardwareVersion _myHardwareVersion;
        readonly string _myName;

        #endregion

        /// <summary>
        /// Constructor for BootDevice
        /// </summary>
        /// <param name="path">USB Path to WiSpy bootloader interface</param>
        /// <param name="version">WiSpy Hardware version</param>
        /// <param name="dbx">The associated WiSpyDBx UsbDevice of this BootDevice</param>
        public BootDevice(string path, HardwareVersion version, UsbDevice dbx)
            : base(path)
        {
            // The DBx device is stored first because the name on the next line reads from it. A
            // null dbx throws here, before the rest of the constructor runs.
            ItsDBxDevice = dbx;

            // The name is fixed at construction, so later renames of the DBx device do not change
            // it.
            _myName = ItsDBxDevice.ItsName + " Boot Device";
            _myHardwareVersion = version;
            _itsLogger = new Logger(this);
        }

        #region Properties

        /// <summary>
        /// Amplitude, default and capability properties all forward to the DBx device and read its
        /// current values on each call.
        /// </summary>
        public override float ItsAmplitudeOffsetDbm
        {
            get { return ItsDBxDevice.ItsAmplitudeOffsetDbm; }
        }

        public override float ItsAmplitudeResolutionDbm
        {
            get { return ItsDBxDevice.ItsAmplitudeResolutionDbm; }
        }

        /// <summary>
        /// This holds the owning analyzer. The boot device stores none of the forwarded values
        /// itself.
        /// </summary>
        UsbDevice ItsDBxDevice { set; get; }

        public override byte ItsDefaultDitherSteps
        {
            get { return ItsDBxDevice.ItsDefaultDitherSteps; }
        }

        public override byte ItsDefaultDwellTime
        {
            get { return ItsDBxDevice.ItsDefaultDwellTime; }
        }

        public override uint ItsDefaultFilterBandwidthIndex
        {
            get { return ItsDBxDevice.ItsDefaultFilterBandwidthIndex; }
        }

        public override float ItsDefaultStartFrequencyHz
        {
            get { return ItsDBxDevice.ItsDefaultStartFrequencyHz; }
        }

        public override float ItsDefaultStopFrequencyHz
        {
            get { return ItsDBxDevice.ItsDefaultStopFrequencyHz; }
        }

        public override byte ItsDefaultSweepConfigTag
        {
            get { return ItsDBxDevice.ItsDefaultSweepConfigTag; }
        }

        public override IDeviceCapabilities ItsDeviceCapabilities
        {
            get { return ItsDBxDevice.ItsDeviceCapabilities; }
        }

        /// <summary>
        /// The hardware version comes from the constructor argument, not from the DBx device.
        /// </summary>
        public override HardwareVersion ItsHardwareVersion
        {
            get { return _myHardwareVersion; }
        }

        protected override Logger ItsLogger
        {
            get { return _itsLogger; }
        }

        public override int ItsMaxRssi
        {
            get { return ItsDBxDevice.ItsMaxRssi; }
        }

        /// <summary>
        /// The name is read-only in effect: the setter discards its value.
        /// </summary>
        public override string ItsName
        {
            get { return _myName; }
            set { }
        }

        public override float ItsStepSizeHz
        {
            get { return ItsDBxDevice.ItsStepSizeHz; }
        }

        /// <summary>
        /// The sweep settings the WiSpy device is currently using
        /// </summary>
        public override ISweepSettings ItsSweepSettings { get; set; }

        #endregion

        /// <summary>
        /// Closes the WiSpy device with minimal side effects.
        /// </summary>
        public override void CloseMinimal()
        {
            // The minimal form does the same as a full close here.
            Close();
        }

        /// <summary>
        /// Opens the WiSpy device with minimal side effects.
        /// </summary>
        public override void OpenMinimal()
        {
            // The minimal form does the same as a full open here.
            Open();
        }
    }
}
