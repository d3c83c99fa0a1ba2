/*
 * Holds the parameters of one spectrum sweep in a packed record whose bytes are exposed through
 * Bytes. The setters snap frequencies, spacing and bandwidth to what the device capabilities allow
 * and write the converted values into that record, so the getters return the snapped values. The
 * stop setter turns the span into a point count, so start and resolution must be set before stop.
 * Choosing a band writes BandIndex on the capabilities object, and that changes the limits that
 * later clamps read. The spacing is also kept as a coded step that the increment and decrement
 * methods walk.
 */
using System;
using System.Runtime.InteropServices;
using RalnoVan.Utils;
using Ralnovan.WiSpy;

namespace RalnoVan.WiSpy
{
    public class SweepSettings : ISweepSettings, ICloneable
    {
        /// <summary>
        /// These bounds limit the point count. A span that needs more than 4096 points widens the
        /// resolution instead of adding points.
        /// </summary>
        private const int MaxPoints = 4096;
        private const int MinPoints = 1;

        private IDeviceCapabilities _capabilities;
        private uint _bandwidthIndex;
        /// <summary>
        /// The high byte holds the exponent, or above 3 the multiple code. The low byte holds the
        /// mantissa offset above 256.
        /// </summary>
        private ushort _stepsize;
        private float _originalStart;
        /// <summary>
        /// The stop value last asked for, set again after each step change so the point count
        /// follows the new spacing.
        /// </summary>
        private float _originalStop;
        
        private string _name = string.Empty; 
        
        #region SweepInfo

        /// <summary>
        /// Pack = 1 lays the fields out back to back with no padding: 4+4+4+2+1 = 15 bytes.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct SweepInfo
        {
            public uint StartFrequency;
            public uint ChannelSpaceHz;
            public uint FilterBandwidth;
            public ushort NumberOfPoints;
            public byte NumberOfReads;
            
            public static byte[] ToBytes(ref SweepInfo sweepInfo)
            {
                int size = Marshal.SizeOf(sweepInfo);
                byte[] bytes = new byte[size];
                IntPtr ptr = Marshal.AllocHGlobal(size);
                Marshal.StructureToPtr(sweepInfo, ptr, true);
                Marshal.Copy(ptr, bytes, 0, size);
                Marshal.FreeHGlobal(ptr);

                return bytes;
            }

            /// <summary>
            /// bytes must hold at least the marshaled size. Only the first size bytes are read.
            /// </summary>
            public static void BytesToStruct(byte[] bytes, ref SweepInfo sweepInfo)
            {
                int size = Marshal.SizeOf(sweepInfo);
                IntPtr ptr = Marshal.AllocHGlobal(size);
                Marshal.Copy(bytes, 0, ptr, size);
                sweepInfo = (SweepInfo) Marshal.PtrToStructure(ptr, typeof(SweepInfo));
                Marshal.FreeHGlobal(ptr);
            }
        }
        
        #endregion

        private SweepInfo _sweepInfo = new SweepInfo();
        
        /// <summary>
        /// Stop comes after start and resolution because its setter divides the span by the current
        /// spacing.
        /// </summary>
        public SweepSettings(IDeviceCapabilities capabilities)
        {
            _capabilities = capabilities;

            StartFrequency = _capabilities.DefaultStartFrequency;
            FreqResolution = _capabilities.DefaultFreqResolution;
            StopFrequency = _capabilities.DefaultStopFrequency;
            FilterBandwidthIndex = _capabilities.DefaultFilterBandwidthIndex;
            NumberOfReads = _capabilities.DefaultNumberOfReads;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        
        public uint FilterBandwidthIndex
        {
            get { return _bandwidthIndex; }
            set
            {
                if (value >= FilterBandwidths.Length)
                    throw new IndexOutOfRangeException();

                _bandwidthIndex = value;
                // The record keeps the table bandwidth times 1000, rounded.
                _sweepInfo.FilterBandwidth = (uint) Math.Round(FilterBandwidths[value]*1000);
            }
        }

        public float FilterBandwidth
        {
            get { return FilterBandwidths[_bandwidthIndex]; }
            set
            {
                // Walks the table while the distance keeps shrinking and takes the entry before
                // the first one that is farther away. With [100, 200, 300] and 210 the distances
                // are 110, 10, 90, so index 1 is chosen. If the distance never rises, the last
                // entry is chosen.
                float minDistance = Math.Abs(FilterBandwidths[0] - value);
                for (int i = 1; i < FilterBandwidths.Length; i++)
                {
                    float distance = Math.Abs(FilterBandwidths[i] - value);
                    if (minDistance < distance)
                    {
                        FilterBandwidthIndex = (uint) (i - 1);
                        return;
                    }
                    minDistance = distance;
                }
                FilterBandwidthIndex = (uint) (FilterBandwidths.Length - 1);
            }
        }

        public float StartFrequency
        {
            // The record stores thousands, so any part below 1000 is rounded away.
            get { return (float) _sweepInfo.StartFrequency * 1000; }
            set
            {
                _originalStart = value;
                // Normalizing may switch the band, and the stop setter's clamps then use that
                // band.
                float newValue = NormalizeFrequency(value);

                _sweepInfo.StartFrequency = (uint) Math.Round(newValue / 1000);

            }
        }

        public float StopFrequency
        {
            get
            {
                // Derived from the point count, not from the value last assigned. Start 2.4e9, 101
                // points and spacing 1e6 give 2.5e9.
                return StartFrequency + (NumberOfPoints - 1)*FreqResolution;
            }
            set
            {
                _originalStop = value;
                if (value > _capabilities.FrequencyMax)
                    value = _capabilities.FrequencyMax;

                if (value < _capabilities.FrequencyMin)
                    value = _capabilities.FrequencyMin;

                float span = value - StartFrequency;

                // A stop at or below the start leaves a sweep of one point.
                if (span <= 0)
                {
                    _sweepInfo.NumberOfPoints = 1;
                    return;
                }

                // Span 1e8 with spacing 1e6 gives 100 + 1 = 101 points.
                ushort points = (ushort) (Math.Round(span/FreqResolution) + 1);
                if (points > MaxPoints)
                {
                    // The setter quantizes this spacing, so the count is worked out again from the
                    // stored value and capped at 4096.
                    FreqResolution = span/MaxPoints;
                    points = (ushort) Math.Min(Math.Floor(span/FreqResolution), MaxPoints);
                }
                else if (points < MinPoints)
                {
                    points = MinPoints;
                }

                _sweepInfo.NumberOfPoints = points;
            }
        }

        public uint NumberOfPoints
        {
            get { return _sweepInfo.NumberOfPoints; }
        }

        public byte NumberOfReads
        {
            get { return _sweepInfo.NumberOfReads; }
            set { _sweepInfo.NumberOfReads = value; }
        }

        public float FreqResolution
        {
            // Returns the quantized spacing, not the value that was asked for.
            get { return _sweepInfo.ChannelSpaceHz; }
            set
            {
                // Caps the request at half the width of the current band.
                float range = (_capabilities.FrequencyMax - _capabilities.FrequencyMin) / 2;

                if (value > range)
                    value = range;

                // One unit is ReferenceFrequency/262144, and step must be at least 256 units.
                Int32 step = (int)Math.Round(value / (_capabilities.ReferenceFrequency / 256 / 1024));

                if(step < 256)
                    step = 256;
                
                Int32 lsb = 0;
                Int32 push = step - 256;
                
                // Halves until 256 + push falls within 256 to 511. Step 1000 gives 1000/2 - 256 =
                // 244 with lsb 1, so the coded step is 1<<8 | 244 = 500.
                while (push > 255)
                    push = step / (1 << ++lsb) - 256;

                Int32 msb = 1;
                // Each exponent above 3 doubles msb and moves lsb back to 3, and msb stops at 128.
                // Step 5000 ends at lsb 4 with push 56, which becomes msb 2 and lsb 3.
                for (; lsb > 3; lsb--)
                    if (msb < 128)
                        msb <<= 1;

                // Above exponent 3 the coded step counts multiples of 511 (code 2 + k for k × 511 × 8 units);
                // a value between two multiples codes as the upper one with its own mantissa.
                _stepsize = (ushort) ((msb > 1 ? 2 + ((256 + push) * msb + 510) / 511 : lsb) << 8 | push & 0xff);

                // The spacing is rebuilt from the coded parts. Step 5000 gives 312 × 8 × 2 = 4992
                // units.
                uint frequency = (uint)Math.Round((_capabilities.ReferenceFrequency/256/1024)*(256 + push)*(1 << lsb)*msb);
                _sweepInfo.ChannelSpaceHz = frequency;
            }
        }

        public void IncrementStepSize()
        {
            // Below 1023 (exponent 3, low byte 255) the step grows by one, and a carry raises the
            // exponent. From 1023 on, only the multiple code grows.
            if (_stepsize < 1023)
                _stepsize++;
            else
                _stepsize += 256;

            UpdateFreqRes();
            // Setting the stop again refits the point count to the new spacing.
            StopFrequency = _originalStop;
        }
        
        public void DecrementStepSize()
        {
            if (_stepsize <= 0)
                return;

            // Drops one code and forces the low byte to 255, the exact-multiple form, so 1279
            // becomes 1023.
            if (_stepsize > 1023)
                _stepsize = (ushort) ((_stepsize - 256) | 0xff);
            else
                _stepsize--;
            
            UpdateFreqRes();
            StopFrequency = _originalStop;
        }

        /// <summary>
        /// A high byte above 3 means a multiple of 511 × 8 units: high - 2 if the low byte is 255,
        /// otherwise high - 3. The step is then rewritten in the 255 form, so 1279 gives msb 2 and
        /// a spacing of 511 × 8 × 2 units.
        /// </summary>
        private void UpdateFreqRes()
        {
            Int32 lsb = (_stepsize >> 8) & 0xff;
            Int32 push = _stepsize & 0xff;
            
            Int32 msb = 1;
            if (lsb > 3)
            {
                if(push < 255)
                    msb = lsb - 3;
                else
                    msb = lsb - 2;

                lsb = 3;
                push = 255;

                _stepsize = (ushort)(lsb + msb - 1 << 8 | push & 0xff);
            }

            uint frequency = (uint)Math.Round((_capabilities.ReferenceFrequency / 256 / 1024) * (256 + push) * (1 << lsb) * msb);
            _sweepInfo.ChannelSpaceHz = frequency;
        }
        
        public float[] FilterBandwidths
        {
            get { return _capabilities.FilterBandwidths; }
        }

        public TimeSpan SweepTime
        {
            get
            {
                // Unsigned integer arithmetic. Bandwidth 58000, 5 reads and 101 points give (758 +
                // 1400 + 425) × 101 / 1000 = 260 ms. A stored bandwidth of zero throws
                // DivideByZeroException.
                return TimeSpan.FromMilliseconds(NumberOfPoints*
                                                 (((44000000/_sweepInfo.FilterBandwidth) + 1400) +
                                                  (NumberOfReads*85))/1000);
            }
        }

        public byte[] Bytes
        {
            get { return StructUtils.StructToBytes(_sweepInfo); }
        }

        public IDeviceCapabilities Capabilities
        {
            get { return _capabilities; }
        }

        public object Clone()
        {
            // The record is copied first so that StopFrequency sees the source spacing. The
            // setters then pick the band again on the shared capabilities and rebuild the coded
            // step. The name is not copied.
            return new SweepSettings(_capabilities)
                       {
                           _sweepInfo = _sweepInfo,
                           StartFrequency = StartFrequency,
                           StopFrequency = StopFrequency,
                           FilterBandwidthIndex = FilterBandwidthIndex,
                           FreqResolution = FreqResolution,
                           NumberOfReads = NumberOfReads,
                       };
        }

        /// <summary>
        /// Selects each band in turn and stops at the first one whose range holds the frequency, or
        /// at band 0 if the frequency lies below it. If no band matches, the last one stays
        /// selected.
        /// </summary>
        private void SetBand(float frequency)
        {
            for (int i = 0; i < _capabilities.NumBands; i++)
            {
                _capabilities.BandIndex = i;
                
                if(i == 0 && frequency < _capabilities.FrequencyMin)
                    return;
                else if (frequency >= _capabilities.FrequencyMin && frequency <= _capabilities.FrequencyMax)
                    return;
            }
        }

        private float NormalizeFrequency(float frequency)
        {
            SetBand(frequency);
            
            if (frequency > _capabilities.FrequencyMax)
                frequency = _capabilities.FrequencyMax;
            else if (frequency < _capabilities.FrequencyMin)
                frequency = _capabilities.FrequencyMin;

            // Snaps the clamped value to the nearest multiple of ReferenceFrequency/65536.
            float multiple = (float) Math.Round(frequency/(_capabilities.ReferenceFrequency/64/1024), 0);

            return (float) Math.Round(_capabilities.ReferenceFrequency/64/1024*multiple, 0);
        }
    }
}
