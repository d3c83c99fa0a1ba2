/*
 * Holds the sweep configuration for one hardware family as a 17-byte block that ToBytes hands out
 * for the device. Public properties in hertz and kilohertz convert to and from register fields:
 * the start frequency becomes a 24-bit register, the step size becomes a mantissa and exponent
 * pair, and the stop frequency becomes a last-step index. Start, step and stop depend on each
 * other, so setting the start re-applies the stop, and setting a wide stop can enlarge the step.
 * Clone copies the byte block so the copy and the original can change independently.
 */
using System;
using System.Linq;
using RalnoVan.WiSpy;
using RalnoVan.WiSpy.Capabilities;
using ISweepSettings = RalnoVan.WiSpy.Interfaces.ISweepSettings;

namespace RalnoVan.WiSpy
{
    [Serializable]
    public sealed class SweepSettings24X : ICloneable, ISweepSettings
    {

        /// <summary>
        /// Offset in hertz that is removed when the start register is written; the getter adds the
        /// same amount back.
        /// </summary>
        const int FREQ_ERROR = 257000;
        /// <summary>
        /// Upper limit on readings per sweep, and also the base added to the step mantissa.
        /// </summary>
        const int MaxPoints = 256;
        const int MinPoints = 1;

        private IDeviceCapabilities _capabilities;
        /// <summary>
        /// A capabilities object built for each instance; it supplies the reference frequency and
        /// the bandwidth table, and the device passed to CanBeAppliedToDevice is not used for
        /// these.
        /// </summary>
        private readonly IDeviceCapabilities _myDeviceCapabilities;
        private readonly DeviceInfo _myDeviceInfo;
        private string _myName;

        /// <summary>
        /// Starts at 1, and the setter keeps it there.
        /// </summary>
        private byte _itsDitherSteps = 1;
        private byte _itsSweepConfigTag;

        /// <summary>
        /// Takes ownership of the given block; Clone uses this constructor to pass in a copy.
        /// </summary>
        private SweepSettings24X(DeviceInfo myDeviceInfo)
        {
            _myDeviceInfo = myDeviceInfo;
            _myDeviceCapabilities = new RalnoVan.WiSpy.Capabilities.Capabilities24X();
        }

        public SweepSettings24X()
            : this(new DeviceInfo())
        {
        }

        #region Nested type: DeviceInfo

        /// <summary>
        /// Byte 0 has no accessor here and stays zero; bytes 1 to 16 hold the fields below.
        /// </summary>
        [Serializable]
        private sealed class DeviceInfo
        {
            private readonly byte[] _buffer;

            private DeviceInfo(byte[] initialData)
            {
                _buffer = initialData;
            }

            public DeviceInfo()
                : this(new byte[17])
            {
            }

            /// <summary>
            /// ToBytes returns a fresh array, so the copy shares no storage with this instance.
            /// </summary>
            public DeviceInfo Copy()
            {
                return new DeviceInfo(ToBytes);
            }

            /// <summary>
            /// A 24-bit value stored low byte first in bytes 1 to 3; for example, 0x123456 is
            /// stored as 0x56, 0x34, 0x12. Bits above 23 are dropped on write.
            /// </summary>
            public uint FrequencyRegister
            {
                get { return (uint)(_buffer[1] | _buffer[2] << 8 | _buffer[3] << 16); }
                set
                {
                    _buffer[1] = (byte)(value & 0xff);
                    _buffer[2] = (byte)((value & 0xff00) >> 8);
                    _buffer[3] = (byte)((value & 0xff0000) >> 16);
                }
            }

            public byte Mantissa
            {
                get { return _buffer[4]; }
                set { _buffer[4] = value; }
            }

            public byte Exponent
            {
                get { return _buffer[5]; }
                set { _buffer[5] = value; }
            }

            public byte ResolutionBandwidthIndex
            {
                get { return _buffer[6]; }
                set { _buffer[6] = value; }
            }

            public byte BandwidthAverage
            {
                get { return _buffer[7]; }
                set { _buffer[7] = value; }
            }

            public byte LastStepIndex
            {
                get { return _buffer[8]; }
                set { _buffer[8] = value; }
            }

            public byte ItsDwellTime
            {
                get { return _buffer[9]; }
                set { _buffer[9] = value; }
            }

            /// <summary>
            /// Write-only; stored in four bytes, 10 to 13, low byte first.
            /// </summary>
            public uint FrequencyKHz
            {
                set
                {
                    _buffer[10] = (byte)(value & 0xff);
                    _buffer[11] = (byte)((value & 0xff00) >> 8);
                    _buffer[12] = (byte)((value & 0xff0000) >> 16);
                    _buffer[13] = (byte)((value & 0xff000000) >> 24);
                }
            }

            /// <summary>
            /// Write-only; stored in three bytes, 14 to 16, so bits above 23 are dropped.
            /// </summary>
            public uint ChannelSpaceKHz
            {
                set
                {
                    _buffer[14] = (byte)(value & 0xff);
                    _buffer[15] = (byte)((value & 0xff00) >> 8);
                    _buffer[16] = (byte)((value & 0xff0000) >> 16);
                }
            }

            /// <summary>
            /// Returns a copy rather than the live buffer, so callers cannot change the settings
            /// through it.
            /// </summary>
            public byte[] ToBytes
            {
                get
                {
                    var result = new byte[_buffer.Length];
                    Array.Copy(_buffer, result, _buffer.Length);
                    return result;
                }
            }
        }

        #endregion

        #region ISweepSettings Members

        public byte MyBandwidthAverage
        {
            get { return _myDeviceInfo.BandwidthAverage; }
            set { _myDeviceInfo.BandwidthAverage = value; }
        }

        public string MyName
        {
            get { return _myName; }
            set { _myName = value; }
        }

        public byte MyDitherSteps
        {
            get { return _itsDitherSteps; }
            // Any value written is replaced by 1.
            set
            {
                value = 1;
                _itsDitherSteps = value;
            }
        }

        public byte MyDwellTime
        {
            get { return _myDeviceInfo.ItsDwellTime; }
            set { _myDeviceInfo.ItsDwellTime = value; }
        }

        public uint MyResolutionBandwidthIndex
        {
            get { return _myDeviceInfo.ResolutionBandwidthIndex; }
            // The index must be below the table length, or IndexOutOfRangeException is thrown;
            // only its low 4 bits reach byte 6.
            set
            {
                if (value >= MyResolutionBandwidthKhzArray.Length) throw new IndexOutOfRangeException();
                _myDeviceInfo.ResolutionBandwidthIndex = (byte)(value & 0x0F);
            }
        }

        public float MyResolutionBandwidthKhz
        {
            get { return MyResolutionBandwidthKhzArray[MyResolutionBandwidthIndex]; }
            // Walks the table while the distance to the target keeps shrinking and stops at the
            // first rise, which yields the nearest entry when the table is ascending. With a table
            // of 10, 50 and 100 and a target of 60, the distances are 50, then 10, then 40, so
            // index 1 is chosen. On an exact tie the later entry wins.
            set
            {
                var currentDifference = Math.Abs(MyResolutionBandwidthKhzArray[0] - value);
                for (var count = 1; count < MyResolutionBandwidthKhzArray.Length; count++)
                {
                    var nextDifference = Math.Abs(MyResolutionBandwidthKhzArray[count] - value);
                    if (currentDifference < nextDifference)
                    {
                        MyResolutionBandwidthIndex = (uint)(count - 1);
                        return;
                    }
                    currentDifference = nextDifference;
                }
                MyResolutionBandwidthIndex = (uint)(MyResolutionBandwidthKhzArray.Length - 1);
            }
        }

        public float[] MyResolutionBandwidthKhzArray
        {
            get { return _myDeviceCapabilities.ItsResolutionBandwidthKhzArray; }
        }

        /// <summary>
        /// Goes through the kilohertz setter, so a value between table entries is snapped to the
        /// nearest entry.
        /// </summary>
        public float MyResolutionBandwidthHz
        {
            get { return MyResolutionBandwidthKhz * 1000f; }
            set { MyResolutionBandwidthKhz = value / 1000f; }
        }

        public float MyStartFrequencyHz
        {
            get
            {
                // Start = register × (reference frequency / 65536) + 257000 Hz.
                return (_myDeviceInfo.FrequencyRegister * (_myDeviceCapabilities.ItsReferenceFrequency / 0x10000) +
                        257000);
            }
            set
            {
                var freq = value;
                var resolution = _myDeviceCapabilities.ItsReferenceFrequency / 0x10000;

                // Rounds to the nearest register step, so reading the start back gives the nearest
                // value on that grid rather than the exact input.
                _myDeviceInfo.FrequencyRegister = (UInt32)(Math.Round((freq - FREQ_ERROR) / resolution, 0));

                //Need to Adjust StopFrequency, since it is calculated from the Start Frequency
                MyStopFrequencyHz = MyStopFrequencyHz;
                // Stores the re-read start, rounded to whole kilohertz, in bytes 10 to 13 after
                // the register and the stop have been updated.
                _myDeviceInfo.FrequencyKHz = (UInt32)(Math.Round(MyStartFrequencyHz / 1000));
            }
        }

        public float MyStepSizeHz
        {
            get
            {
                var refClock = _myDeviceCapabilities.ItsReferenceFrequency / 0x00040000;
                // Step = (reference / 262144) × (256 + mantissa) × 2^exponent.
                return refClock * (MaxPoints + _myDeviceInfo.Mantissa) * (1 << _myDeviceInfo.Exponent);
            }
            set
            {
                var refClock = _myDeviceCapabilities.ItsReferenceFrequency / 0x00040000;//262144
                // Example: 600 units of reference/262144 gives a mantissa of 344, which is too
                // big, so exponent 1 gives 600 / 2 − 256 = 44, and the getter returns 300 × 2 =
                // 600 units. The loop stops at exponent 3; for 10000 units, 10000 / 8 − 256 = 994
                // is then clamped to 255. Requests below 256 units are raised to 256.
                int steps = (int)Math.Round(value / refClock);
                if (steps < MaxPoints) steps = MaxPoints;
                int exponent = 0;
                long mantissa = steps - MaxPoints;
                while (mantissa > 0xFF)
                {
                    exponent++;
                    mantissa = ((int)(steps / (1 << exponent)) - MaxPoints);
                    if (exponent > 2) break;
                }
                if (mantissa > 0xff)
                    mantissa = 0xff;
                _myDeviceInfo.Mantissa = (byte)mantissa;
                _myDeviceInfo.Exponent = (byte)exponent;
                // Re-reads the quantized step, so the stored channel value matches what the getter
                // reports, rounded to a whole number.
                var channelSpace = (uint)Math.Round(MyStepSizeHz);
                _myDeviceInfo.ChannelSpaceKHz = channelSpace;
            }
        }

        public float MyStopFrequencyHz
        {
            // Derived rather than stored: with 256 readings, stop = start + 255 × step.
            get { return MyStartFrequencyHz + (float)(MyReadingsPerSweep - 1) * MyStepSizeHz; }
            set
            {
                // A span of zero or less leaves one reading. Otherwise, for example, a 100 MHz
                // span at 350 kHz gives round(285.7) + 1 = 287 readings, which is more than 256,
                // so the step is widened instead.
                var span = value - MyStartFrequencyHz;
                if (span <= 0)
                {
                    _myDeviceInfo.LastStepIndex = 0;
                    return;
                }
                var readings = (uint)Math.Round(span / MyStepSizeHz) + 1;
                if (readings > MaxPoints)
                {
                    MyStepSizeHz = span / 256f;
                    // The step setter quantizes the value, so the count is recomputed from the
                    // step actually stored and capped at 256.
                    readings = (ushort)Math.Min(Math.Floor(span / MyStepSizeHz), MaxPoints);
                }
                else if (readings < 1) readings = 1;
                // The count minus one fits in a byte: 256 readings become index 255.
                _myDeviceInfo.LastStepIndex = (byte)(readings - 1);
            }
        }

        public uint MyReadingsPerSweep
        {
            // Ranges from 1 to 256.
            get { return (uint)_myDeviceInfo.LastStepIndex + 1; }
        }

        public byte MySweepConfigTag
        {
            get { return _itsSweepConfigTag; }
            set
            {
                //should always be zero because only one sweep configuration is supported
                value = 0;
                _itsSweepConfigTag = value;
            }
        }

        public byte[] ToBytes
        {
            get { return _myDeviceInfo.ToBytes; }
        }

        public bool CanBeAppliedToDevice(SweepDevice sweepDevice)
        {
            // Tries each band of the device's capabilities and sets its band index as it goes; it
            // returns true as soon as start and stop both fall inside one band with start below
            // stop. The band index is left at the matching band, or at the last band tried when
            // none matches.
            _capabilities = sweepDevice.ItsDeviceCapabilities;

            for (var bandIndex = 0; bandIndex < _capabilities.ItsNumBands; bandIndex++)
            {
                _capabilities.ItsBandIndex = bandIndex;
                if (MyStartFrequencyHz < _capabilities.ItsFrequencyMinHz) continue;
                if (MyStartFrequencyHz > _capabilities.ItsFrequencyMaxHz) continue;
                if (MyStopFrequencyHz < _capabilities.ItsFrequencyMinHz) continue;
                if (MyStopFrequencyHz > _capabilities.ItsFrequencyMaxHz) continue;
                if (MyStartFrequencyHz >= MyStopFrequencyHz) continue;
                return true;
            }
            return false;
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            // Passes a copy of the DeviceInfo, so the clone and the original each own a byte buffer.
            var result = new SweepSettings24X(_myDeviceInfo.Copy());
            result._myName = _myName;
            // Running the step setter on the copy rewrites its channel field from the current
            // mantissa and exponent.
            result.MyStepSizeHz = result.MyStepSizeHz;
            return result;
        }

        #endregion
    }
}
