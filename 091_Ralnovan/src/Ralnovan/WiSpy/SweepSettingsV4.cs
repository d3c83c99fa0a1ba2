using System;
using System.Runtime.InteropServices;
using RalnoVan.WiSpy;
using RalnoVan.WiSpy.Capabilities;
using ISweepSettings = RalnoVan.WiSpy.Interfaces.ISweepSettings;

namespace RalnoVan.WiSpy
{
    /// <summary>
    /// Provides the ability to easily set/get and then send to the device a set of parameters in 
    /// which you would normally have to handle individually through bit flags.
    /// </summary>
    [Serializable]
    public sealed class SweepSettingsV4 : ICloneable, ISweepSettings
    {
        #region Private Structures

        /// <summary>
        /// This is the structure that the device is expecting.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct DeviceInfo
        {
            /// <summary>
            /// Fields are packed with Pack = 1 in this exact order, because the byte array built
            /// from them is sent to the device as is. Reordering, retyping or adding a field
            /// changes the layout the hardware reads.
            /// </summary>
            public uint MyStartFrequencyKhz;
            /// <summary>
            /// Holds the step actually produced by the mantissa and exponent encoding in the
            /// MyStepSizeHz setter, so it can differ from the value that was requested.
            /// </summary>
            public uint MtStepSizeHz;
            public uint MyResolutionBandwidthHz;
            /// <summary>
            /// A ushort, so the readings count tops out well above MaxPoints; the MyStopFrequencyHz
            /// setter keeps it at or below 4096.
            /// </summary>
            public ushort MyReadingsPerSweep;
            public byte MyDwellTime;
            public byte MyDitherSteps;
            public byte MySweepConfigTag;
        }

        #endregion Private Structures

        #region Private Members
        /// <summary>
        /// Upper bound on readings per sweep; a longer span widens the step instead of adding
        /// points.
        /// </summary>
        private const int MaxPoints = 4096;
        private const int MinPoints = 1;

        /// <summary>
        /// This is the bandwidth index. Unlike the others, we need this data so we just make 
        /// it globalish.
        /// </summary>
        private uint _bandwidthIndex = 0;
        private IDeviceCapabilities _capabilities;

        /// <summary>
        /// This is the struct holding the settings in the layout that is sent to the device.
        /// </summary>
        private DeviceInfo _deviceInfo;

        private string _name;
        private SweepDevice _sweepDevice;
        #endregion Private Fields

        #region Public Defintions

        public SweepSettingsV4()
        {
        }

        #endregion Public Defintions

        #region Public Properties

        /// <summary>
        /// Dither steps allow you to sweep at tighter resolution than the actual resolution 
        /// bandwidth you are sweeping at.  DitherSteps is the amount of extra steps in 
        /// between each step, then the remaining averaged together to compile the readings 
        /// to send back to the program.
        /// If the readings per sweep aren't divisible by the dither steps, the stop frequency
        /// is moved up so that the readings divide evenly.
        /// </summary>
        public byte MyDitherSteps
        {
            get
            {
                return _deviceInfo.MyDitherSteps;
            }

            set
            {
                const int Min = 1;
                if (value < Min)
                    value = Min;

                _deviceInfo.MyDitherSteps = value;
                // Dither steps of 3 with 10 readings gives remainder 1, so the sweep grows to (10
                // / 3 + 1) * 3 = 12 readings.
                uint remainder = MyReadingsPerSweep % value;
                if (remainder != 0)
                {
                    // adjusts the readings per sweep and stop freqency so there's
                    // no odd bits on the end
                    uint arrayLength = (MyReadingsPerSweep / value + 1) * value;
                    // Only the stop frequency is written here; the MyStopFrequencyHz setter is
                    // what recomputes the stored readings count from it. Rounding and the
                    // MaxPoints cap there can leave a count that still does not divide evenly.
                    MyStopFrequencyHz = MyStartFrequencyHz + (arrayLength - 1) * MyStepSizeHz;
                }
            }
        }

        public byte MyDwellTime
        {
            get
            {
                return _deviceInfo.MyDwellTime;
            }

            set
            {
                _deviceInfo.MyDwellTime = value;
            }
        }

        /// <summary>
        /// This defines the index of RBWs that we're using
        /// </summary>
        public uint MyFilterBandwidthIndex
        {
            get
            {
                return _bandwidthIndex;
            }

            set
            {
                // The index must fall inside the device's bandwidth table, so MySweepDevice must
                // already be set.
                if (value >= MyResolutionBandwidthKhzArray.Length)
                        throw new IndexOutOfRangeException();

                _bandwidthIndex = value;
                // Looked up from the same kHz table as MyResolutionBandwidthKhz, so the stored Hz
                // value always matches an entry in it.
                _deviceInfo.MyResolutionBandwidthHz = (uint)Math.Round(MyResolutionBandwidthKhzArray[value] * 1000f);
            }
        }

        /// <summary>
        /// This is deprecated string for determining the name of the sweep configuration.
        /// </summary>
        public string MyName
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// This is the readonly number of voltage readings per sweep if you don't have any 
        /// dither steps.  If you do have dither steps, they get reapeated the number 
        /// of dither steps and averaged together with the previous samples so that you get a
        /// higher resoluiton in the amplitude.
        /// </summary>
        public uint MyReadingsPerSweep
        {
            get
            {
                // _deviceInfo.MyReadingsPerSweep isn't the full readings per sweep
                // if it has dither steps specified. 
                return _deviceInfo.MyReadingsPerSweep;
            }
        }

        /// <summary>
        /// Get/Sets the Resolution BW Hz, an alias for MyResolutionBandwidthKhz * 1000 Hz
        /// </summary>
        public float MyResolutionBandwidthHz
        {
            get
            {
                return (float)_deviceInfo.MyResolutionBandwidthHz;
            }

            set
            {
                MyResolutionBandwidthKhz = value / 1000;
            }
        }

        /// <summary>
        /// Get/Set the resolution bandwidth in KHz. 
        /// </summary>
        public float MyResolutionBandwidthKhz
        {
            get
            {
                return MyResolutionBandwidthKhzArray[_bandwidthIndex];
            }

            set
            {
                // Walks the table while the distance to value keeps shrinking and stops at the
                // first entry that is farther away than the one before. This finds the nearest
                // entry only when the table is sorted. Ties stay at the later entry.
                float difference = Math.Abs(MyResolutionBandwidthKhzArray[0] - value);
                for (int k = 1; k != MyResolutionBandwidthKhzArray.Length; ++k)
                {
                    float newDifference = Math.Abs(MyResolutionBandwidthKhzArray[k] - value);
                    if (difference < newDifference)
                    {
                        _bandwidthIndex = (uint)(k - 1);
                        _deviceInfo.MyResolutionBandwidthHz = (uint)Math.Round(MyResolutionBandwidthKhzArray[_bandwidthIndex] * 1000);
                        return;
                    }
                    difference = newDifference;
                }
                // No distance ever grew, so the last entry is the closest.
                _bandwidthIndex = (uint)(MyResolutionBandwidthKhzArray.Length - 1);
                _deviceInfo.MyResolutionBandwidthHz = (uint)Math.Round(MyResolutionBandwidthKhzArray[_bandwidthIndex] * 1000);
            }
        }

        /// <summary>
        /// Get the array of possible resolution bandwidth values in KHz.
        /// </summary>
        public float[] MyResolutionBandwidthKhzArray
        {
            get
            {
                return MySweepDevice.ItsDeviceCapabilities.ItsResolutionBandwidthKhzArray;
            }
        }

        /// <summary>
        /// Get/set the Starting frequency of the sweep in Hertz.
        /// </summary>
        public float MyStartFrequencyHz
        {
            get
            {
                // The device stores whole kHz, so any Hz below 1 kHz is lost on a round trip:
                // 2400123456 Hz reads back as 2400123000 Hz.
                return (float)_deviceInfo.MyStartFrequencyKhz * 1000f;
            }

            set
            {
                // the normalized frequency is aligned to the 
                // littlest frequency step of the device
                float normalFrequency = NormalizeFrequency(value);
                // Stored in kHz, so the result is a multiple of 1 kHz. It is not always a multiple
                // of the finer grid from NormalizeFrequency.
                _deviceInfo.MyStartFrequencyKhz = (uint)Math.Round(normalFrequency / 1000f);
            }
        }

        /// <summary>
        /// Get the frequency delatas of your scan in Hertz.
        /// </summary>
        public float MyStepSizeHz
        {
            get
            {
                return (float)_deviceInfo.MtStepSizeHz;
            }
            set
            {
                // A step is never allowed to exceed half of the current band's span.
                float myBigStep = (MySweepDevice.ItsDeviceCapabilities.ItsFrequencyMaxHz - MySweepDevice.ItsDeviceCapabilities.ItsFrequencyMinHz) / 2f;
                // One tick equals the reference frequency divided by 2^18.
                float myLittleStep = MySweepDevice.ItsDeviceCapabilities.ItsReferenceFrequency / (float)(1 << 18);
                
                if (value > myBigStep)
                    value = myBigStep;

                // need to set the bitmask thingy
                int ticks = (int)Math.Round(value / myLittleStep);
                // The encoding has an implied leading 256, so the smallest step it can express is
                // 256 ticks.
                if (ticks < 256)
                    ticks = 256;

                int exponent = 0;
                int mantissa = (ticks - 256);
                // Halves the tick count until the mantissa fits in 8 bits. For example, 1000 ticks
                // gives exponent 2 and mantissa 250, so the value is (256 + 250) * 4 = 2024 ticks.
                // The halving truncates, which makes the encoded step round down.
                while (mantissa > 255)
                    mantissa = ((ticks / (1 << (++exponent)))) - 256;
                int multiplier = 1;
                // Exponents above 3 are moved into the multiplier, and the multiplier stops
                // doubling at 128. Past that point the excess is dropped, and the step comes out
                // smaller than requested.
                for (int k = exponent; k > 3; k--)
                {
                    if (multiplier < 128)
                        multiplier = multiplier << 1;
                    exponent--;
                }

                // Converts the encoded ticks back into Hz, so the stored step is exactly one the
                // device can produce.
                uint stepSizeHz = (uint)Math.Round((float)(MySweepDevice.ItsDeviceCapabilities.ItsReferenceFrequency /((float)(1 << 18)) * (256+mantissa) * (1 << exponent) * multiplier));
                _deviceInfo.MtStepSizeHz = stepSizeHz;
                }
            }

        /// <summary>
        /// Get/set the end frequency of your sweep in Hertz.
        /// </summary>
        public float MyStopFrequencyHz
        {
            get
            {
                // Derived from start, step and readings rather than stored, so changing the step
                // or the start moves the stop frequency.
                return MyStartFrequencyHz + (MyReadingsPerSweep - 1) * MyStepSizeHz;
            }
            set
            {
                float frequencyDifference = (value - MyStartFrequencyHz);
                // A stop frequency at or below the start collapses the sweep to a single reading.
                if (frequencyDifference <= 0)
                {
                    _deviceInfo.MyReadingsPerSweep = 1;
                    return;
                }
                double pointCount = Math.Round(frequencyDifference / MyStepSizeHz) + 1;
                // The Math.Min guard keeps the double from overflowing the ushort cast; anything
                // above 4096 is brought back by the branch below.
                ushort readingsPerSweep = (ushort)Math.Min(pointCount, MaxPoints + 1);
                if (readingsPerSweep > MaxPoints)
                {
                    // Widens the step so the span fits in MaxPoints readings. The encoder may
                    // round that step up or down, so the Floor below recomputes the count from the
                    // step actually stored.
                    MyStepSizeHz = frequencyDifference / (float)MaxPoints;
                    readingsPerSweep = (ushort)Math.Min(Math.Floor(frequencyDifference / MyStepSizeHz), MaxPoints);
                }
                else if (readingsPerSweep < MinPoints)
                    readingsPerSweep = (ushort)MinPoints;

                _deviceInfo.MyReadingsPerSweep = readingsPerSweep;
            }
        }

        public byte MySweepConfigTag
        {
            get
            {
                return _deviceInfo.MySweepConfigTag;
            }
            set
            {
                _deviceInfo.MySweepConfigTag = value;
            }
        }

        /// <summary>
        /// This is a reference to the sweep device that the sweep settings was created with.
        /// This we need so we can know the minimum and maximum frequencies of the device.
        /// </summary>
        public SweepDevice MySweepDevice
        {
            get
            {
                return _sweepDevice;
            }

            set
            {
                _sweepDevice = value;
            }
        }

        /// <summary>
        /// Use this to get the version of the sweep settings that can be sent right to the spectrum analyzer.
        /// </summary>
        public byte[] ToBytes
        {
            get
            {
                return StructToBytes(_deviceInfo);
            }
        }

        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// This checks with the device to make sure that the settings don't exceed the capabilities of the device.
        /// </summary>
        /// <param name="sweepDevice"></param>
        /// <returns></returns>
        public bool CanBeAppliedToDevice(SweepDevice sweepDevice)
        {
            // Moving through the bands changes ItsBandIndex on the shared capabilities object, and
            // after this call the last band checked is left selected.
            _capabilities = sweepDevice.ItsDeviceCapabilities;

            // check to see if the settings fit within one of the bands of the device.
            for (int i = 0; i < _capabilities.ItsNumBands; i++)
            {
                _capabilities.ItsBandIndex = i;

                // Both ends must fall inside the same band, and the start must be strictly below
                // the stop.
                if (MyStartFrequencyHz >= _capabilities.ItsFrequencyMinHz &&
                    MyStartFrequencyHz <= _capabilities.ItsFrequencyMaxHz &&
                    MyStopFrequencyHz >= _capabilities.ItsFrequencyMinHz &&
                    MyStopFrequencyHz <= _capabilities.ItsFrequencyMaxHz &&
                    MyStartFrequencyHz < MyStopFrequencyHz)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gives us the memberwise clone.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            SweepSettingsV4 sweepSettings = new SweepSettingsV4();
            sweepSettings.MySweepDevice = MySweepDevice;
            // The raw struct is copied first so the property setters below read consistent values.
            // The setters then pass each value back through the same rounding and device limits,
            // which makes the copy carry the device-adjusted values rather than raw bytes.
            sweepSettings._deviceInfo = _deviceInfo;
            sweepSettings.MyStartFrequencyHz = MyStartFrequencyHz;
            sweepSettings.MyStopFrequencyHz = MyStopFrequencyHz;
            sweepSettings.MyFilterBandwidthIndex = MyFilterBandwidthIndex;
            sweepSettings.MyStepSizeHz = MyStepSizeHz;
            sweepSettings.MyDwellTime = MyDwellTime;
            sweepSettings.MyDitherSteps = MyDitherSteps;
            sweepSettings.MySweepConfigTag = MySweepConfigTag;

            return sweepSettings;
        }

        public static byte[] StructToBytes(object structRef)
        {
            int size = Marshal.SizeOf(structRef);
            byte[] bytes = new byte[size];
            IntPtr ptr = Marshal.AllocHGlobal(size);
            // With true as the last argument, StructureToPtr frees the old contents of the block.
            // This block was just allocated and holds no valid data.
            Marshal.StructureToPtr(structRef, ptr, true);
            Marshal.Copy(ptr, bytes, 0, size);
            // If Copy throws, this free is never reached.
            Marshal.FreeHGlobal(ptr);
            return bytes;
        }

        #endregion Public Methods

        #region Private Methods
        private float NormalizeFrequency(float frequency)
        {
            // The band is selected first, since the reference frequency read below can depend on
            // which band is current.
            SetBand(frequency);

            float resolutionFrequency = 
                MySweepDevice.ItsDeviceCapabilities.ItsReferenceFrequency / (float)(1 << 16);
            // Snaps the value to the nearest multiple of the reference frequency divided by 2^16.
            float quanta = (float)Math.Round(frequency / resolutionFrequency, 0);
            return (float)Math.Round(resolutionFrequency * quanta, 0);
        }

        private void SetBand(float frequency)
        {
            // check to see if the frequency is in range.
            for (int i = 0; i < MySweepDevice.ItsDeviceCapabilities.ItsNumBands; i++)
            {
                MySweepDevice.ItsDeviceCapabilities.ItsBandIndex = i;

                // if this is the first band then we won't get out of range.
                if (i == 0 && frequency < MySweepDevice.ItsDeviceCapabilities.ItsFrequencyMinHz)
                {
                    return;
                }

                if (frequency >= MySweepDevice.ItsDeviceCapabilities.ItsFrequencyMinHz &&
                    frequency <= MySweepDevice.ItsDeviceCapabilities.ItsFrequencyMaxHz)
                {
                    return;
                }
            }
        }
        #endregion Private Methods
    }
}
