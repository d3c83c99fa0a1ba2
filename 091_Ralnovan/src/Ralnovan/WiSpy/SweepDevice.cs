/*
 * Defines the abstract base for a spectrum sweep source. Subclasses supply fixed hardware values,
 * defaults, the current sweep settings and the open and close operations, while the base holds the
 * path and three event hubs that listeners subscribe to. Subclasses pass parsed sweeps to
 * InvokeSweepReadEvent, which forwards only complete ones, so ItsSweepSettings must be set before
 * readings arrive. NULL is one shared instance that returns fixed values and ignores every write
 * and every open or close call.
 */
using RalnoVan.Diagnostics;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Capabilities;
using ISweepSettings = RalnoVan.WiSpy.Interfaces.ISweepSettings;
using RalnoVan.Core.IO;

namespace RalnoVan.WiSpy
{
    public abstract class SweepDevice
    {
        #region fields
        /// <summary>
        /// Created once with the type; the nested class is private, so this field is the only way
        /// to reach an instance of it.
        /// </summary>
        public static readonly SweepDevice NULL = new NullSweepDevice();
        #endregion

        /// <summary>
        /// Starts with an empty path rather than null.
        /// </summary>
        protected SweepDevice() : this(string.Empty)
        {
        }

        /// <summary>
        /// A null path is skipped, so ItsPath stays at its default of null; any other string, the
        /// empty one included, is stored.
        /// </summary>
        protected SweepDevice(string path)
        {
            if (path != null) ItsPath = path;
        }

        #region properties
        public string Description { get; set; }

        public string ItsPath { get; private set; }
        #endregion
        /// <summary>
        /// Raised from InvokeSweepReadEvent; because it is a public field, a caller can also
        /// replace the whole handler object.
        /// </summary>
        public RegisteredEventHandler<DataEventArgs<SweepData>> SweepReadEvent = new RegisteredEventHandler<DataEventArgs<SweepData>>();

        /// <summary>
        /// Drops any packet whose count differs from the readings per sweep in the current
        /// settings; for example, a 100-entry packet is never raised while the settings expect 256.
        /// The count is read from ItsSweepSettings on each call, so a change of settings takes
        /// effect with the next packet.
        /// </summary>
        protected void InvokeSweepReadEvent(SweepData sweepPacket)
        {
            if (sweepPacket.Count == ItsSweepSettings.MyReadingsPerSweep)
                SweepReadEvent.Raise(this, new DataEventArgs<SweepData>(sweepPacket));
        }

        public RegisteredEventHandler<DeviceEventArgs> DeviceRemovedEvent = new RegisteredEventHandler<DeviceEventArgs>();

        public RegisteredEventHandler<ConfigurationChangedEventArgs> ConfigurationChangedEvent =
            new RegisteredEventHandler<ConfigurationChangedEventArgs>();

        public abstract float ItsAmplitudeOffsetDbm { get; }
        public abstract float ItsAmplitudeResolutionDbm { get; }
        public abstract byte ItsDefaultDitherSteps { get; }
        public abstract byte ItsDefaultDwellTime { get; }
        public abstract uint ItsDefaultFilterBandwidthIndex { get; }
        public abstract float ItsDefaultStartFrequencyHz { get; }
        public abstract float ItsDefaultStopFrequencyHz { get; }
        public abstract byte ItsDefaultSweepConfigTag { get; }
        public abstract IDeviceCapabilities ItsDeviceCapabilities { get; }
        public abstract HardwareVersion ItsHardwareVersion { get; }
        /// <summary>
        /// Visible only to subclasses; the null device returns null here.
        /// </summary>
        protected abstract Logger ItsLogger { get; }
        public abstract int ItsMaxRssi { get; }

        public abstract string ItsName { get; set; }
        public abstract float ItsStepSizeHz { get; }

        public abstract ISweepSettings ItsSweepSettings { get; set; }
        /// <summary>
        /// Full and minimal open and close pairs; the base sets no rule linking them, so each
        /// subclass decides what the minimal forms do.
        /// </summary>
        public abstract void Close();
        public abstract void CloseMinimal();
        public abstract string GetSerialNumberString();
        public abstract void Open();
        public abstract void OpenMinimal();

        #region Nested type: NullSweepDevice
        /// <summary>
        /// Returns fixed values: a band from 2400 MHz to 2495 MHz, 350 kHz steps, 0.5 dB amplitude
        /// resolution and an RSSI ceiling of 255. Capabilities, logger and sweep settings are null,
        /// and the setters discard their input.
        /// </summary>
        private sealed class NullSweepDevice : SweepDevice
        {
            public NullSweepDevice()
            {
            }

            #region Overrides of SweepDevice
            public override float ItsAmplitudeOffsetDbm
            {
                get { return 0; }
            }

            public override float ItsAmplitudeResolutionDbm
            {
                get { return 0.5f; }
            }

            public override byte ItsDefaultDitherSteps
            {
                get { return 1; }
            }

            public override byte ItsDefaultDwellTime
            {
                get { return 100; }
            }

            public override uint ItsDefaultFilterBandwidthIndex
            {
                get { return 0; }
            }

            public override float ItsDefaultStartFrequencyHz
            {
                // Frequencies are in hertz, so 2400 MHz is written as 2400 × 1000 × 1000.
                get { return 2400f * 1000 * 1000; }
            }

            public override float ItsDefaultStopFrequencyHz
            {
                get { return 2495f * 1000 * 1000; }
            }

            public override byte ItsDefaultSweepConfigTag
            {
                get { return 0; }
            }

            public override IDeviceCapabilities ItsDeviceCapabilities
            {
                get { return null; }
            }

            public override HardwareVersion ItsHardwareVersion
            {
                get { return HardwareVersion.None; }
            }

            protected override Logger ItsLogger
            {
                get { return null; }
            }

            public override int ItsMaxRssi
            {
                get { return 255; }
            }

            public override string ItsName
            {
                get { return string.Empty; }
                set { }
            }

            public override float ItsStepSizeHz
            {
                get { return 350 * 1000; }
            }

            public override ISweepSettings ItsSweepSettings
            {
                get { return null; }
                set { }
            }

            public override void Close()
            {
            }

            public override void CloseMinimal()
            {
            }

            public override string GetSerialNumberString()
            {
                return string.Empty;
            }

            public override void Open()
            {
            }

            public override void OpenMinimal()
            {
            }
            #endregion
        }
        #endregion
    }
}
