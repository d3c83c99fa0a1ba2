/*
 * Holds the sweep configuration for another hardware family as a packed 15-byte structure that
 * ToBytes marshals for the device. Here the bandwidth table, reference frequency and band limits
 * come from the attached MySweepDevice, so that property must be set before any start, step or
 * bandwidth setter runs. Setting a start frequency also selects the device's current band as a
 * side effect. The bandwidth index is kept in a field beside the structure, which stores only the
 * resulting hertz value. Readings per sweep go up to 4096, and a stop frequency that would need
 * more readings widens the step.
 */
using System;
using System.Runtime.InteropServices;
using RalnoVan.WiSpy.Capabilities;
using ISweepSettings = RalnoVan.WiSpy.Interfaces.ISweepSettings;

namespace RalnoVan.WiSpy
{
    [Serializable]
    public sealed class SweepSettingsV3 : ICloneable, ISweepSettings
    {
        /// <summary>
        /// Ceiling on readings per sweep; the step code uses its own base of 256.
        /// </summary>
        const int MaxPoints = 4096;
        const int MinPoints = 1;

        /// <summary>
        /// Kept outside DeviceInfo, which stores only the bandwidth in hertz.
        /// </summary>
        private uint _bandwidthIndex;
        private IDeviceCapabilities _capabilities;
        /// <summary>
        /// A struct, so it starts zeroed and every assignment copies it.
        /// </summary>
        private DeviceInfo _deviceInfo;
        private string _myName;
        private SweepDevice _mySweepDevice;
        private byte _itsDitherSteps = 1;
        private byte _itsSweepConfigTag;

        public SweepSettingsV3()
        {
        }

        #region ISweepSettings Members

        public byte MyDitherSteps
        {
            get { return _itsDitherSteps; }
            set
            {
                value = 1;
                _itsDitherSteps = value;
            }
        }

        public byte MyDwellTime
        {
            get { return _deviceInfo.MyDwellTime; }
            set { _deviceInfo.MyDwellTime = value; }
        }

        public string MyName
        {
            get { return _myName; }
            set { _myName = value; }
        }

        public uint MyResolutionBandwidthIndex
        {
            get { return _bandwidthIndex; }
            set
            {
                if (value >= MyResolutionBandwidthKhzArray.Length) throw new IndexOutOfRangeException();
                _bandwidthIndex = value;
                // Converts the table entry from kilohertz to whole hertz; for example, an entry of
                // 58.5 is stored as 58500.
                _deviceInfo.MyResolutionBandwidthHz = (UInt32)Math.Round(MyResolutionBandwidthKhzArray[value] * 1000);
            }
        }

        public float MyResolutionBandwidthKhz
        {
            get { return MyResolutionBandwidthKhzArray[_bandwidthIndex]; }
            // Uses the same nearest-entry scan as the 24X settings; every exit path updates both
            // the index and the stored hertz.
            set
            {
                var currentDifference = Math.Abs(MyResolutionBandwidthKhzArray[0] - value);
                for (var count = 1; count < MyResolutionBandwidthKhzArray.Length; count++)
                {
                    var nextDifference = Math.Abs(MyResolutionBandwidthKhzArray[count] - value);
                    if (currentDifference < nextDifference)
                    {
                        _bandwidthIndex = (uint)(count - 1);
                        _deviceInfo.MyResolutionBandwidthHz = (UInt32)Math.Round(MyResolutionBandwidthKhzArray[_bandwidthIndex] * 1000);
                        return;
                    }
                    currentDifference = nextDifference;
                }
                _bandwidthIndex = (uint)(MyResolutionBandwidthKhzArray.Length - 1);
                _deviceInfo.MyResolutionBandwidthHz = (UInt32)Math.Round(MyResolutionBandwidthKhzArray[_bandwidthIndex] * 1000);
            }
        }

        public float[] MyResolutionBandwidthKhzArray
        {
            get { return MySweepDevice.ItsDeviceCapabilities.ItsResolutionBandwidthKhzArray; }
        }

        public float MyResolutionBandwidthHz
        {
            // Returns the stored rounded hertz rather than the table entry times 1000.
            get { return _deviceInfo.MyResolutionBandwidthHz; }
            set { MyResolutionBandwidthKhz = value / 1000f; }
        }

        public float MyStartFrequencyHz
        {
            get { return _deviceInfo.MyStartFrequencyKhz * 1000f; }
            set
            {
                // Snaps the value to the reference grid and then keeps only whole kilohertz, which
                // is all the structure can hold, so the start reads back as a multiple of 1000 Hz.
                var freq = NormalizeFrequency(value);
                _deviceInfo.MyStartFrequencyKhz = (UInt32)(Math.Round(freq / 1000));
            }
        }

        public float MyStepSizeHz
        {
            get { return _deviceInfo.MyStepSizeHz; }
            set
            {
                //bound step size
                float bound = (MySweepDevice.ItsDeviceCapabilities.ItsFrequencyMaxHz - MySweepDevice.ItsDeviceCapabilities.ItsFrequencyMinHz) / 2;
                if (value > bound)
                    value = bound;

                // Example: 5000 units of reference/262144 passes through mantissas of 2244, 994
                // and 369, then settles at exponent 4 with 5000 / 16 − 256 = 56. Unlike the 24X
                // version, the exponent is not capped here.
                int steps = (int)Math.Round(value / (MySweepDevice.ItsDeviceCapabilities.ItsReferenceFrequency / 0x00040000));//262144

                if (steps < 256)
                    steps = 256;

                int exponent = 0;

                long mantissa = steps - 256;
                while (mantissa > 0xFF)
                {
                    exponent++;
                    mantissa = (int)(steps / (1 << exponent)) - 256;
                }

                // Each exponent above 3 is traded for a doubling of the channel multiplier, up to
                // 128. In the example, exponent 4 becomes 3 with a multiplier of 2, giving 312 × 8
                // × 2 = 4992 units.
                int channelSpace = 1;
                while (exponent > 3)
                {
                    if (channelSpace < 128)
                        channelSpace *= 2;
                    exponent--;
                }

                // The stored value is the quantized step, (reference / 262144) × (256 + mantissa)
                // × 2^exponent × multiplier, rounded to whole hertz.
                var stepSize = (UInt32)Math.Round(MySweepDevice.ItsDeviceCapabilities.ItsReferenceFrequency / 0x00040000 * (256 + mantissa) * (1 << exponent) * channelSpace);

                _deviceInfo.MyStepSizeHz = stepSize;
            }
        }

        public float MyStopFrequencyHz
        {
            get { return MyStartFrequencyHz + (float)(MyReadingsPerSweep - 1) * MyStepSizeHz; }
            set
            {
                // A span of zero or less leaves one reading. For example, an 80 MHz span at 10 kHz
                // gives 8001 readings, which is above 4096, so the step is widened instead.
                var span = value - MyStartFrequencyHz;
                if (span <= 0)
                {
                    _deviceInfo.MyReadingsPerSweep = 1;
                    return;
                }
                // The count is checked against MaxPoints before it is cast to 16 bits.
                var readings = Math.Round(span / MyStepSizeHz) + 1;
                if (readings > MaxPoints)
                {
                    MyStepSizeHz = span / 4096f;
                    // The step setter quantizes span/4096, so the count is recomputed from the
                    // stored step and capped at 4096.
                    readings = (ushort)Math.Min(Math.Floor(span / MyStepSizeHz), MaxPoints);
                }
                else if (readings < 1) readings = 1;
                _deviceInfo.MyReadingsPerSweep = (ushort)readings;
            }
        }

        public uint MyReadingsPerSweep
        {
            get { return _deviceInfo.MyReadingsPerSweep; }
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

        /// <summary>
        /// Must be set before the setters that read capabilities; Clone assigns it first in its
        /// initializer, ahead of those setters.
        /// </summary>
        public SweepDevice MySweepDevice
        {
            get { return _mySweepDevice; }
            set { _mySweepDevice = value; }
        }

        public byte[] ToBytes
        {
            get { return StructToBytes(_deviceInfo); }
        }

        public bool CanBeAppliedToDevice(SweepDevice sweepDevice)
        {
            // Same band search as the 24X settings; it leaves the device's band index at the
            // matching band, or at the last band when none matches.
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
            // Initializer assignments run in order: the device comes first, the struct is copied
            // by value, and the later assignments re-run each setter, so the start is re-snapped
            // and the step re-quantized against the device's current capabilities.
            var result = new SweepSettingsV3
                             {
                                 MySweepDevice = MySweepDevice,
                                 _deviceInfo = _deviceInfo,
                                 MyStartFrequencyHz = MyStartFrequencyHz,
                                 MyStopFrequencyHz = MyStopFrequencyHz,
                                 MyResolutionBandwidthIndex = MyResolutionBandwidthIndex,
                                 MyStepSizeHz = MyStepSizeHz,
                                 MyDwellTime = MyDwellTime
                             };
            return result;
        }

        #endregion

        /// <summary>
        /// Copies the struct's unmanaged layout into a byte array through a temporary unmanaged
        /// buffer. With Pack = 1, DeviceInfo takes 4 + 4 + 4 + 2 + 1 = 15 bytes, in declaration
        /// order.
        /// </summary>
        public static byte[] StructToBytes(object structRef)
        {
            var size = Marshal.SizeOf(structRef);
            var rawData = new byte[size];

            var structPtr = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(structRef, structPtr, true);
            Marshal.Copy(structPtr, rawData, 0, size);
            Marshal.FreeHGlobal(structPtr);

            return rawData;
        }

        /// <summary>
        /// Rounds a frequency to the nearest multiple of reference/65536 Hz and returns it as a
        /// whole number of hertz.
        /// </summary>
        private float NormalizeFrequency(float frequency)
        {
            // Runs first, so the device's band index points at the band holding the frequency
            // before any capability value is read.
            SetBand(frequency);
            var freq = (float)Math.Round(frequency / (MySweepDevice.ItsDeviceCapabilities.ItsReferenceFrequency / 0x10000), 0);
            return (float)Math.Round(MySweepDevice.ItsDeviceCapabilities.ItsReferenceFrequency / 0x10000 * freq, 0);
        }

        /// <summary>
        /// Leaves band 0 selected for a frequency below the first band, the containing band for a
        /// frequency inside a band, and the last band when no band contains it.
        /// </summary>
        private void SetBand(float frequency)
        {
            for (var bandIndex = 0; bandIndex < MySweepDevice.ItsDeviceCapabilities.ItsNumBands; bandIndex++)
            {
                MySweepDevice.ItsDeviceCapabilities.ItsBandIndex = bandIndex;
                if ((bandIndex == 0) && (frequency < MySweepDevice.ItsDeviceCapabilities.ItsFrequencyMinHz)) return;
                if ((frequency >= MySweepDevice.ItsDeviceCapabilities.ItsFrequencyMinHz) &&
                    (frequency <= MySweepDevice.ItsDeviceCapabilities.ItsFrequencyMaxHz)) return;
            }
        }

        /// <summary>
        /// Field order and Pack = 1 fix the byte layout that ToBytes produces; reordering or
        /// resizing a field changes that layout.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct DeviceInfo
        {
            public UInt32 MyStartFrequencyKhz;
            public UInt32 MyStepSizeHz;
            public UInt32 MyResolutionBandwidthHz;
            public UInt16 MyReadingsPerSweep;
            public Byte MyDwellTime;
        }
    }
}
