/*
 * Models the sweep settings of a spectrum-scanning USB device and turns them into device commands.
 * Subclasses supply the default values and the full config command, while this base class keeps
 * the frequency, step, dwell and filter values in protected fields behind overridable properties.
 * Setting ItsDeviceIdentifier caches that device's parameters and bandwidth table, and the
 * hardware type used to size sweep buffers is derived from that identifier and ItsConfigTag. Every
 * command built here takes its header from ComposeBaseCommand, which advances one shared packet
 * counter, so the order of command creation changes the bytes sent.
 */
using System;

using RalnoVan.Infrastructure.Services;

using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.WiSpy.Configs
{
    public abstract class DeviceConfig : IDeviceConfig
    {
        #region Fields
        protected const float ONE_THOUSAND = 1000f;

        public const uint SWEEP_BUFFER_SIZE_V456 = 59; // 54 * (1/8) + 50 * (1) + 4 * (1/2)
        public const uint SWEEP_BUFFER_SIZE_V3 = 61; // 54 * (1/8) + 50 * (4/2) + 4 * (1/2)
        public const uint SWEEP_BUFFER_SIZE_V2 = 54;

        /// <summary>
        /// Counter shared by every command built from this config; it is advanced on each
        /// ComposeBaseCommand call.
        /// </summary>
        private long _packetSequence;

        private HardwareVType _hardwareVType;

        protected byte DitherSteps;
        protected byte DwellTime;
        protected uint FilterBwIndex;
        protected uint FilterBwHz;
        protected ushort PointsPerSweep;
        protected ulong StartFreqHz;
        protected ulong StopFreqHz;
        protected uint StepSizeHz;
        protected float[] FilterBwKhzArray;

        protected IDeviceParameters DeviceParameters;
        protected DeviceIdentifier DeviceIdentifier;

        protected bool SquelchFlag;

        /// <summary>
        /// Subclasses fill in their own defaults and return the populated config.
        /// </summary>
        internal abstract DeviceConfig FactoryPopulateDefaultConfigValues();
        #endregion

        #region Properties
        internal abstract WiSpyCommand ComposeWiSpyCommand(WiSpyCommandEnum commType);
        /// <summary>
        /// Reads the backing field rather than ItsHardwareVType, so before the type has been
        /// resolved or assigned (None) this falls through to the V4–V6 size.
        /// </summary>
        public uint ItsSweepBufferSize
        {
            get
            {
                switch (_hardwareVType)
                {
                    case HardwareVType.V2: return SWEEP_BUFFER_SIZE_V2;
                    case HardwareVType.V4:
                    case HardwareVType.V5:
                    case HardwareVType.V6: return SWEEP_BUFFER_SIZE_V456;
                    case HardwareVType.V3: return SWEEP_BUFFER_SIZE_V3;
                }
                return SWEEP_BUFFER_SIZE_V456;
            }
        }

        public HardwareVType ItsHardwareVType
        {
            get
            {
                // Resolved lazily on first read and then cached, which requires
                // ItsDeviceIdentifier and ItsConfigTag to be set beforehand; the setter bypasses
                // this lookup.
                if (_hardwareVType == HardwareVType.None)
                {
                    _hardwareVType = DeviceConfigFactory.GetVTypeFromVersionAndTag(ItsDeviceIdentifier.ItsHardwareVersion, ItsConfigTag);
                }
                return _hardwareVType;
            }
            set { _hardwareVType = value; }
        }

        /// <summary>
        /// Classifies the start frequency: 0 below the _900Freq band, the _2Dot4Freq value at or
        /// above that band, and the _900Freq value in between.
        /// </summary>
        public uint ItsChannelBand
        {
            get
            {
                if (ItsStartFreqHz < (uint)Bands._900Freq)
                {
                    return 0;
                }
                return ItsStartFreqHz >= (uint)Bands._2Dot4Freq ?
                    (uint)Bands._2Dot4Freq :
                    (uint)Bands._900Freq;
            }
        }
        public byte ItsConfigTag { get; set; }

        public DeviceIdentifier ItsDeviceIdentifier
        {
            get { return DeviceIdentifier; }
            // Expects a non-null identifier and caches its parameters and resolution-bandwidth
            // table, so later reads use this snapshot until it is set again.
            set
            {
                DeviceIdentifier = value;
                DeviceParameters = value.ItsParameters;
                FilterBwKhzArray = DeviceParameters.ItsResolutionBandwidthKhzArray;
            }
        }

        public virtual byte ItsDitherSteps { get => DitherSteps; set => DitherSteps = value; }

        public virtual byte ItsDwellTime { get => DwellTime; set => DwellTime = value; }

        public virtual uint ItsFilterBwHz { get => FilterBwHz; set => FilterBwHz = value; }

        public virtual uint ItsFilterBwIndex { get => FilterBwIndex; set => FilterBwIndex = value; }

        private string _itsName;
        public string ItsName { get => _itsName; set => _itsName = value; }

        public virtual ushort ItsPointsPerSweep { get => PointsPerSweep; set => PointsPerSweep = value; }

        public virtual ulong ItsStartFreqHz { get => StartFreqHz; set => StartFreqHz = value; }

        /// <summary>
        /// The getter rounds to whole kHz with banker's rounding, so 2,400,600 Hz reads as 2401;
        /// the setter keeps fractions, so 2401.25 stores 2,401,250 Hz.
        /// </summary>
        public float ItsStartFreqKhz { get => (float)Math.Round(StartFreqHz / (float)ONE_THOUSAND); set => StartFreqHz = (ulong)Math.Round((double)value * ONE_THOUSAND); }

        public virtual uint ItsStepSizeHz { get => StepSizeHz; set => StepSizeHz = value; }

        public virtual ulong ItsStopFreqHz { get => StopFreqHz; set => StopFreqHz = value; }

        /// <summary>
        /// Derived from start, step and point count rather than the StopFreqHz field: start
        /// 2,400,000,000 Hz, step 500,000 Hz and 3 points give 2,401,000 kHz.
        /// </summary>
        public float ItsStopFreqKhz { get => ((StartFreqHz + ((ulong)ItsStepSizeHz * (ulong)(ItsPointsPerSweep - 1))) / ONE_THOUSAND); }

        public bool ItsSquelchFlag { get => SquelchFlag; set => SquelchFlag = value; }
       
        /// <summary>
        /// Composed afresh on every read.
        /// </summary>
        public UsbSetupPacket ItsDefaultUsbSetupPacket => ComposeUsbSetupPacket();

        public WiSpyCommand ItsDefaultConfigCommand { get; protected set; }

        public WiSpyCommand ItsDefaultStartSweepCommand { get; protected set; }

        public WiSpyFeatureCommand ItsFeatureConfigCommand { get; protected set; }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Returns true on the first band where min &lt;= start &lt; stop &lt;= max in kHz. No
        /// parameters or zero bands give false.
        /// </summary>
        public bool CanBeAppliedToDevice(DeviceIdentifier deviceId)
        {
            var parameters = deviceId.ItsParameters;
            if (parameters == null)
            {
                return false;
            }

            var bandIndex = 0;
            while (bandIndex < parameters.ItsNumberOfBands)
            {
                // Writes the band index into the shared parameters object, so after the call it
                // stays on the matching band or the last one tried.
                parameters.ItsBandIndex = bandIndex;

                // Check the start and stop frequencies are within the limits.
                var startFreqInKhz = ItsStartFreqKhz;
                var stopFreqInKhz = ItsStopFreqKhz;
                var maxFreqInKhz = parameters.ItsFrequencyMaxHz / ONE_THOUSAND;
                var minFreqInKhz = parameters.ItsFrequencyMinHz / ONE_THOUSAND;
                if (stopFreqInKhz > maxFreqInKhz)
                {
                    // The stop frequency is above the maximum.
                    bandIndex++;
                    continue;
                }
                if (startFreqInKhz > maxFreqInKhz)
                {
                    // The start frequency is above the maximum.
                    bandIndex++;
                    continue;
                }
                if (startFreqInKhz >= stopFreqInKhz)
                {
                    // The start frequency is not below the stop frequency.
                    bandIndex++;
                    continue;
                }
                if (stopFreqInKhz < minFreqInKhz)
                {
                    // The stop frequency is below the minimum.
                    bandIndex++;
                    continue;
                }
                if (startFreqInKhz < minFreqInKhz)
                {
                    // The start frequency is below the minimum.
                    bandIndex++;
                    continue;
                }

                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a 0x35-byte buffer with only the first byte set to the to-device command marker.
        /// </summary>
        protected WiSpyFeatureCommand ComposeWiSpyFeatureCommand()
        {
            var command = new WiSpyFeatureCommand();
            var wispyCommand = new byte[0x35];
            for (var index = 0; index < wispyCommand.Length; index++)
            {
                wispyCommand[index] = 0;
            }
            wispyCommand[0] = (byte)Commands.WiSpyCmdToDevic;
            command.bytes = wispyCommand;

            return command;
        }

        protected UsbSetupPacket ComposeUsbSetupPacket()
        {
            var packet = new UsbSetupPacket();
            // The request type is the bitwise OR of three flag values; length is taken from the
            // vendor command value.
            packet.RequestType = (byte)(((byte)UsbCommand.HostToDevice) | ((byte)UsbCommand._2)
                                 | ((byte)UsbCommand.Interface));
            packet.Request = ((byte)UsbCommand.Class);
            packet.Value = ((short)UsbCommand.Interface);
            packet.Index = 0;
            packet.Length = ((short)Commands.VendorCommand);
            return packet;
        }

        /// <summary>
        /// Byte0 combines the to-device marker with the low two bits of the counter, which then
        /// runs 0,1,2,3,4 and wraps, so the value 4 contributes 0 to Byte0.
        /// </summary>
        protected WiSpyBaseCommand ComposeBaseCommand(WiSpyCommandEnum commandType)
        {
            var cmdSetup = new WiSpyBaseCommand();
            cmdSetup.Byte0 = (byte)(((byte)Commands.WiSpyCmdToDevic) | (_packetSequence & 3));
            cmdSetup.Byte1 = ((byte)commandType);
            _packetSequence = (_packetSequence + 1) % 5;
            cmdSetup.Byte2 = ((byte)Commands.DevCmdMinorDefault);
            return cmdSetup;
        }
        #endregion Methods
        #region Methods

        public WiSpyCommand ComposeChallengeCommand(byte[] payload)
        {
            // Takes a sequence number like any other command built here.
            return new WiSpyCommand(ComposeBaseCommand(WiSpyCommandEnum.Challenge), payload);
        }

        /// <summary>
        /// Compares the six sweep-shaping values through the overridable properties; squelch, name,
        /// tag and hardware type are ignored, and null compares unequal.
        /// </summary>
        public bool IsSameSweep(IDeviceConfig other)
        {
            if (other == null)
            {
                return false;
            }
            if (ItsStartFreqHz != other.ItsStartFreqHz)
            {
                return false;
            }
            if (ItsStopFreqHz != other.ItsStopFreqHz)
            {
                return false;
            }
            if (ItsStepSizeHz != other.ItsStepSizeHz)
            {
                return false;
            }
            if (ItsFilterBwHz != other.ItsFilterBwHz)
            {
                return false;
            }
            if (ItsPointsPerSweep != other.ItsPointsPerSweep)
            {
                return false;
            }
            return ItsDwellTime == other.ItsDwellTime;
        }
        #endregion Methods
    }
}
