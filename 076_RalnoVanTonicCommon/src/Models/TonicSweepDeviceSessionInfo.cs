/*
 * Holds the settings of one sweep device session behind ISessionInfo: identity, timing, frequency
 * layout, amplitude scaling and lookup tables. Nearly every property is a plain settable value,
 * filled in after construction. The constructors set only the id and, optionally, the channel
 * band. ItsMaxRssi clamps what it stores, and ItsFrequencyResolutionMhz is derived from
 * ItsStepSizeHz. Equality is decided by a subset of the hardware and frequency settings rather
 * than by the id.
 */
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Interfaces;
using System;

namespace RalnoVan.Tonic.Common.Models
{
    public class TonicSweepDeviceSessionInfo : ISessionInfo
    {
        #region Fields

        private int _maxRssi;
        private const int _defaultMaxRssi = 25;

        #endregion Fields

        #region Properties

        public DateTime ItsStartTime { get; set; }
        public HardwareVersion ItsHardwareVersion { get; set; }
        public IDeviceConfig ItsDeviceConfig { get; set; }
        public uint ItsChannelBand { get; set; }
        public bool ItsLiveFlag { get; set; }

        public String ItsSerialNumber { get; set; }
        public String ItsSettingName { get; set; }
        public String ItsDeviceName { get; set; }
        public int ItsId { get; set; }

        public int ItsReadingsPerSweep { get; set; }
        public int ItsMaxRssi
        {
            get { return _maxRssi; }
            // Positive values are clamped to 0 and zero or negative values are kept, so setting 25
            // stores 0 and setting -30 stores -30; until set, the field is 0.
            set { _maxRssi = value > 0 ? 0 : value; }
        }
        public int ItsExpectedNoiseFloorRssi { get; set; }
        public float ItsStartingFrequencyKhz { get; set; }
        public float ItsFrequencyResolutionMhz
        {
            // Converts the step size from Hz to MHz, e.g. 312500 Hz gives 0.3125 MHz.
            get { return ItsStepSizeHz / 1000000.0f; }
        }
        public float ItsStepSizeHz { get; set; }
        public float ItsAmplitudeOffsetDbm { get; set; }
        public float ItsAmplitudeResolutionDbm { get; set; }
        public float[] ItsRssiToAmpLookupTable { get; set; }
        public double[] ItsRssiToPowerLookupTable { get; set; }
        #endregion Properties

        #region Constructors

        /// <summary>
        /// Assumes single channel band.
        /// </summary>
        public TonicSweepDeviceSessionInfo(int id, uint channelBand)
        : this(id)
        {
            ItsChannelBand = channelBand;
        }

        /// <summary>
        /// Only ItsId is set here; every other property keeps its default, so ItsChannelBand is 0
        /// and the lookup tables are null until assigned.
        /// </summary>
        public TonicSweepDeviceSessionInfo(int id)
        {
            ItsId = id;
        }

        #endregion Constructors

        #region Overrides

        /// <summary>
        /// Two sessions are equal when channel band, hardware version, serial number, starting
        /// frequency and step size match; id, start time, names, flags and lookup tables are
        /// ignored.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            // Requires the exact same runtime type, so an instance of a derived class never equals
            // a base instance.
            if (!GetType().Equals(obj.GetType()))
                return false;

            // With the type check passed, this test only binds the typed variable other.
            if (!(obj is TonicSweepDeviceSessionInfo other))
                return false;

            if (ItsChannelBand != (other.ItsChannelBand))
                return false;

            if (ItsHardwareVersion != other.ItsHardwareVersion)
                return false;

            // String comparison is ordinal and case sensitive, and two null serial numbers count
            // as equal.
            if (ItsSerialNumber != other.ItsSerialNumber)
                return false;

            // Floats are compared exactly, so values that differ only by rounding make sessions
            // unequal.
            if (ItsStartingFrequencyKhz != other.ItsStartingFrequencyKhz)
                return false;

            return ItsStepSizeHz == other.ItsStepSizeHz;
        }

        #endregion Overrides
    }
}
