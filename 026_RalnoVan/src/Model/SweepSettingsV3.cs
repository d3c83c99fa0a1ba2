/*
 * Holds a sweep configuration for the V3 hardware path in a packed DeviceInfo struct that is
 * marshalled to bytes for the device. It takes the reference frequency, band limits and filter
 * table from the Device passed to the constructor. The start setter snaps the frequency to the
 * reference grid and, through SetBand, selects a band on the device's capabilities object; that
 * object belongs to the device, and later range and step calculations read it. Stop must be set
 * after start and step, because it is turned into a point count using both.
 */
using System;
using System.Runtime.InteropServices;

namespace RalnoVan.Model
{
    /// <summary>
    /// With Pack=1 the fields sit back to back with no padding, 4 + 4 + 4 + 2 + 1 = 15 bytes, in
    /// declaration order and the machine's native byte order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential,Pack=1)]
    struct DeviceInfo
    {
        public uint MyStartFrequencyKhz;
        public uint MtStepSizeHz;
        public uint MyFilterBandwidthHz;
        public ushort MyReadingsPerSweep;
        public byte MyReadingsPerStep;
    }

    public sealed class SweepSettingsV3 : ISweepSettings, ICloneable
    {
        #region CONSTRUCTOR
        public SweepSettingsV3(Device device)
        {
            _device = device;
            // Setting start first selects the band whose limits the step clamp then uses. Stop
            // follows step so the default span is converted with the default step.
            MyStartFrequencyHz = device.MyDefaultStartFrequencyHz;
            MyStepSizeHz = (float)device.MyStepSizeHz;
            MyStopFrequencyHz = device.MyDefaultStopFrequencyHz;
            MyFilterBandwidthIndex = device.MyDefaultFilterBandwidthIndex;
            MyReadingsPerStep = device.MyDefaultReadingsPerStep;
        }

        #endregion CONSTRUCTOR
        #region FIELDS

        /// <summary>
        /// Up to 4096 readings per sweep, stored in a ushort.
        /// </summary>
        const int MaxPoints = 4096;
        const int MinPoints = 1;
        private uint _bandwidthIndex;
        private readonly Device _device;
        private DeviceInfo _deviceInfo;
        #endregion
        #region PROPERTIES

        public uint MyFilterBandwidthIndex
        {
            get { return _bandwidthIndex; }
            set
            {
                if (value >=  MyFilterBandwidthKhzArray.Length)
                {
                    throw  new IndexOutOfRangeException();
                }
                _bandwidthIndex = value;
                // The struct carries only the bandwidth in Hz, rounded, while the index is kept in
                // its own field.
                _deviceInfo.MyFilterBandwidthHz = (uint) Math.Round(MyFilterBandwidthKhzArray[value]*1000);
            }
        }
        public float MyFilterBandwidthKhz
        {
            get { return MyFilterBandwidthKhzArray[_bandwidthIndex]; }
            set
            {
                // Same nearest-entry scan as the 24X settings: it stops where the distance starts
                // growing and takes the previous entry, so it assumes an ordered array.
                var min = Math.Abs(MyFilterBandwidthKhzArray[0] - value);
                int i = 1;
                for (; i < MyFilterBandwidthKhzArray.Length; i++)
                {
                    var diff = Math.Abs(MyFilterBandwidthKhzArray[i] - value);
                    if (min < diff)
                    {
                        MyFilterBandwidthIndex = (uint)(i - 1);
                        return;
                    }
                    min = diff;
                }
                _bandwidthIndex = (uint)(MyFilterBandwidthKhzArray.Length - 1);
                _deviceInfo.MyFilterBandwidthHz = (uint)Math.Round(MyFilterBandwidthKhzArray[_bandwidthIndex] * 1000);
            }
        }

        public string MyName { get; set; }

        public float MyStartFrequencyHz
        {
            // Stored in whole kHz, so the start reads back as a multiple of 1000 Hz.
            get { return _deviceInfo.MyStartFrequencyKhz * 1000f; }
            set
            {
                float normFrequency = NormalizeFrequency(value);
                _deviceInfo.MyStartFrequencyKhz = (uint)Math.Round(normFrequency/1000);
            }
        }

        public float MyStopFrequencyHz
        {
            get { return MyStartFrequencyHz + ((MyReadingsPerSweep - 1)*MyStepSizeHz); }
            set
            {
                var deltaF = value - MyStartFrequencyHz;
                if(deltaF <= 0.0f)
                {
                    // A stop at or below the start leaves one reading, which CanBeAppliedToDevice
                    // rejects.
                    _deviceInfo.MyReadingsPerSweep = 1;
                } else
                {
                    //add 1 because deltaF covers N+1 data points
                    var numReadings = Math.Round(deltaF/MyStepSizeHz) + 1;
                    if (numReadings > MaxPoints)
                    {
                        // If the span needs more than 4096 points, the step is widened to
                        // span/4096. The step setter then re-quantises it, and the count is
                        // recomputed by flooring against the new step and capped at 4096.
                        MyStepSizeHz = deltaF/MaxPoints;
                        numReadings = (ushort)Math.Min(Math.Floor(deltaF/MyStepSizeHz), MaxPoints);
                    }
                    else if (numReadings < MinPoints)
                    {
                        numReadings = MinPoints;
                    }
                    // Stores the count itself, not count minus one as the 24X layout does.
                    _deviceInfo.MyReadingsPerSweep = (ushort)numReadings;
                }
            }
        }

        public uint MyReadingsPerSweep
        {
            get { return _deviceInfo.MyReadingsPerSweep; }
        }
        public byte MyReadingsPerStep
        {
            get { return _deviceInfo.MyReadingsPerStep; }
            set    { _deviceInfo.MyReadingsPerStep = value; }
        }

        public float MyStepSizeHz
        {
            get { return _deviceInfo.MtStepSizeHz; }
            set
            {
                // Caps the request at half the selected band's frequency span before encoding.
                var max = (_device.MyDeviceCapabilities.MyFrequencyMaxHz - _device.MyDeviceCapabilities.MyFrequencyMinHz)/2;
                if (value > max)
                {
                    value = max;
                }
                // Units of MyReferenceFrequency/262144 Hz, with 256 units as the smallest step.
                var rStepSize = (int)Math.Round(value/(_device.MyDeviceCapabilities.MyReferenceFrequency/262144.0f));
                if (rStepSize < 256)
                {
                    rStepSize = 256;
                }
                var pe = 0;
                var mantissa = rStepSize - 256;
                // Unlike the 24X encoding, this loop puts no limit on the exponent; integer
                // halving stops once the excess over 256 fits a byte.
                while (mantissa > 255)
                {
                    pe++;
                    mantissa = rStepSize/(1 << pe) - 256;
                }
                var i = 1;
                // Exponents above 3 fold into a multiplier i that doubles per extra exponent up to
                // 128, so the combined factor never exceeds 8 × 128 = 1024. For 5000 units, four
                // halvings give 312 (mantissa 56), then pe 4 becomes pe 3 with i = 2, and the step
                // is 312 × 8 × 2 = 4992 units.
                while (pe > 3)
                {
                    if (i < 128)
                    {
                        i *= 2;
                    }
                    pe--;
                }
                var stepSize = (uint) Math.Round(_device.MyDeviceCapabilities.MyReferenceFrequency/262144f*(256 + mantissa)*(1 << pe)*i);
                // Only the resulting Hz value is kept; mantissa and exponent are not stored.
                _deviceInfo.MtStepSizeHz = stepSize;
            }
        }

        public float[] MyFilterBandwidthKhzArray
        {
            get { return _device.MyDeviceCapabilities.MyFilterBandwidthKhzArray; }
        }
        #endregion PROPERTIES

        #region INTERFACE IMPLEMENTATION

        public bool CanBeAppliedToDevice()
        {
            // The limits come from whichever band the capabilities object currently has selected.
            return (MyStartFrequencyHz >= _device.MyDeviceCapabilities.MyFrequencyMinHz) &&
                   (MyStartFrequencyHz <= _device.MyDeviceCapabilities.MyFrequencyMaxHz) &&
                   (MyStopFrequencyHz >= _device.MyDeviceCapabilities.MyFrequencyMinHz) &&
                   (MyStopFrequencyHz <= _device.MyDeviceCapabilities.MyFrequencyMaxHz) &&
                   MyStartFrequencyHz < MyStopFrequencyHz;
        }

        public byte[] ToBytes
        {
            get {return  StructToBytes(_deviceInfo); }
        }

        #endregion
        #region Clonable Members

        public object Clone()
        {
            // The constructor applies the device defaults, and selects their band, before the
            // copied values overwrite them. Reassigning start re-selects the band for this start.
            var clone = new SweepSettingsV3(_device);
            // Copying the struct brings over the source's step and count, so the stop assignment
            // below converts the span with the source's step.
            clone._deviceInfo = _deviceInfo;
            clone.MyStartFrequencyHz = MyStartFrequencyHz;
            clone.MyStopFrequencyHz = MyStopFrequencyHz;
            clone.MyFilterBandwidthIndex = MyFilterBandwidthIndex;
            clone.MyStepSizeHz = MyStepSizeHz;
            clone.MyReadingsPerStep = MyReadingsPerStep;
            return clone;
        }

        #endregion Clonable Members

        #region METHODS
        private void SetBand(float frequency)
        {
            // Tries the bands in order and leaves the first one whose range contains the frequency
            // selected. A frequency below band 0's minimum keeps band 0, and one that matches no
            // band leaves the last band selected.
            for (int band = 0; band < _device.MyDeviceCapabilities.MyNumBands; band++)
            {
                _device.MyDeviceCapabilities.MyBandIndex = band;
                if (band == 0)
                {
                    if (frequency < _device.MyDeviceCapabilities.MyFrequencyMinHz)
                    {
                        return;
                    }
                }
                if (frequency >= _device.MyDeviceCapabilities.MyFrequencyMinHz && frequency <= _device.MyDeviceCapabilities.MyFrequencyMaxHz)
                {
                    return;
                }
            }
        }

        private float NormalizeFrequency(float frequency)
        {
            SetBand(frequency);
            // Snaps to the nearest multiple of MyReferenceFrequency/65536 Hz for the selected
            // band, then rounds to whole Hz.
            var frequencyRegister = (float)Math.Round(frequency / (_device.MyDeviceCapabilities.MyReferenceFrequency / 65536f), 0);
            return (float)Math.Round(_device.MyDeviceCapabilities.MyReferenceFrequency / 65536f * frequencyRegister, 0);
        }

        public static byte[] StructToBytes(object structRef)
        {
            // Copies the boxed struct through unmanaged memory: its marshalled size sets the array
            // length, StructureToPtr writes the sequential layout, and the block is freed after
            // the bytes are copied out.
            var size = Marshal.SizeOf(structRef);
            var buf = new byte[size];
            var ptr = Marshal.AllocHGlobal(size);
            Marshal.StructureToPtr(structRef, ptr, true);
            Marshal.Copy(ptr, buf, 0, size);
            Marshal.FreeHGlobal(ptr);
            return buf;
        }
        #endregion METHODS
    }
}
