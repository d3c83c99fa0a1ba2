using System;
using RalnoVan.Utils;
using System.Runtime.InteropServices;

namespace Ralnovan.WiSpy
{
	/// <summary>
	/// Holds one sweep configuration in the packed layout sent to the device. Frequencies are in
	/// Hz, but the start is stored in whole kHz.
	/// </summary>
	public class SweepSettings : ISweepSettings, ICloneable
	{
        // Fields
        private IDeviceCapabilities _capabilities;
		private uint _bandwidthIndex;
		private const int MaxPoints = 0x1000;
		private const int MinPoints = 1;
		private ushort _stepsize;
        private SweepInfo _sweepInfo = new SweepInfo();

        private float _originalStart;
        private float _originalStop;

        // Methods
        public SweepSettings(IDeviceCapabilities capabilities)
        {
            _capabilities = capabilities;

            // Start and resolution are set before stop, because the stop setter uses both to work
            // out the point count.
            StartFrequency = _capabilities.DefaultStartFrequency;
            FreqResolution = _capabilities.DefaultFreqResolution;
            StopFrequency = _capabilities.DefaultStopFrequency;
            FilterBandwidthIndex = _capabilities.DefaultFilterBandwidthIndex;
            NumberOfReads = _capabilities.DefaultNumberOfReads;
        }

        public object Clone()
        {
            SweepSettings ss = new SweepSettings(_capabilities);
            // SweepInfo is a struct, so this copies the values.
            ss._sweepInfo = _sweepInfo;

            ss.StartFrequency = StartFrequency;
            ss.StopFrequency = StopFrequency;
            ss.FilterBandwidthIndex = FilterBandwidthIndex;
            ss.FreqResolution = FreqResolution;
            ss.NumberOfReads = NumberOfReads;
            return ss;
        }

        /// <summary>
        /// Picks the first band that contains the frequency, or band 0 if the frequency is below
        /// it. If no band fits, the last band tried stays selected.
        /// </summary>
        private void SetBand(float frequency)
        {
            for (int i = 0; i < _capabilities.NumBands; i++)
            {
                // Start with lowest band
                _capabilities.BandIndex = i;

                // Return first valid band
                if ((i == 0) && (frequency < _capabilities.FrequencyMin))
                {
                    return;
                }

                if ((frequency >= _capabilities.FrequencyMin) &&
                    (frequency <= _capabilities.FrequencyMax))
                {
                    return;
                }
            }
        }

		private float NormalizeFrequency(float frequency)
		{
            SetBand(frequency);

            if (frequency > _capabilities.FrequencyMax)
			{
				frequency = _capabilities.FrequencyMax;
			}
            else if (frequency < _capabilities.FrequencyMin)
			{
				frequency = _capabilities.FrequencyMin;
			}

			// Snaps the frequency to a step of ReferenceFrequency/65536. For example, 24 MHz gives
			// steps of about 366.2 Hz.
			float num = (float) Math.Round((double) (frequency / (_capabilities.ReferenceFrequency / 65536f)), 0);
			return (float) Math.Round((double) ((_capabilities.ReferenceFrequency / 65536f) * num), 0);
		}

        // Properties
        public uint FilterBandwidthIndex
        {
            get { return _bandwidthIndex; }
            set
            {
                if (value >= FilterBandwidths.Length) throw new IndexOutOfRangeException();
                _bandwidthIndex = value;
                _sweepInfo.FilterBandwidth = (uint)Math.Round((FilterBandwidths[value] * 1000));
            }
        }

        public float FilterBandwidth
        {
            get { return FilterBandwidths[_bandwidthIndex]; }
            set
            {
                // Picks the closest entry by scanning until the distance starts to grow. This
                // assumes the table is sorted in one direction.
                float diff = Math.Abs(FilterBandwidths[0] - value);
                float newDiff;
                for (int i = 1; i < FilterBandwidths.Length; i++)
                {
                    newDiff = Math.Abs(FilterBandwidths[i] - value);
                    if (diff < newDiff)
                    {
                        FilterBandwidthIndex = (uint) (i-1);
                        return;
                    }
                    diff = newDiff;
                }
                FilterBandwidthIndex = (uint) FilterBandwidths.Length - 1;
            }
        }

		public float StartFrequency
		{
			get
			{
                return _sweepInfo.StartFrequency * 1000f;
            }
			set
			{
                _originalStart = value;
				float num = NormalizeFrequency(value);

                // Start is kept in kHz, so precision below 1 kHz is lost. For example, 2400000400
                // Hz reads back as 2.4e9 Hz.
                _sweepInfo.StartFrequency = (uint)Math.Round(num / 1000);
			}
		}

		public float StopFrequency
		{
			get
			{
                // Stop is not stored; it is worked out each time from the start, point count and
                // resolution.
                return StartFrequency + ((NumberOfPoints - 1) * FreqResolution);
            }
			set
			{
                _originalStop = value;

                if (value > _capabilities.FrequencyMax)
                {
                    value = _capabilities.FrequencyMax;
                }
                else if (value < _capabilities.FrequencyMin)
                {
                    value = _capabilities.FrequencyMin;
                }

                float num = value - StartFrequency;

                // A stop at or below the start gives a single point sweep.
                if (num <= 0)
                {
                    _sweepInfo.NumberOfPoints = 1;
                    return;
                }

                UInt16 numPoints = (ushort)(Math.Round(num / FreqResolution) + 1);

                // More than 4096 points widens the resolution so the span fits in 4096 steps.
                if (numPoints > 0x1000)
                {
                    FreqResolution = num / 4096f;
                    numPoints = (ushort)Math.Floor(num / FreqResolution);
                    if (numPoints > MaxPoints)
                    {
                        numPoints = MaxPoints;
                    }
                }
                else if (numPoints < 1)
                {
                    numPoints = 1;
                }

                _sweepInfo.NumberOfPoints = numPoints;
			}
		}

        public uint NumberOfPoints
        {
            get { return _sweepInfo.NumberOfPoints; }
        }

		public byte NumberOfReads
		{
			get
			{
                return _sweepInfo.NumberOfReads;
			}
			set
			{
				_sweepInfo.NumberOfReads = value;
			}
		}

		public float FreqResolution
		{
			get
			{
                return _sweepInfo.ChannelSpaceHz;
            }
            set
            {
                float referenceFrequency = _capabilities.ReferenceFrequency;
                // Resolution is capped at half the supported span, and its coded value is never
                // below 256.
                float num3 = (_capabilities.FrequencyMax - _capabilities.FrequencyMin) / 2f;
                if (value > num3)
                {
                    value = num3;
                }
                // The value is coded in units of Ref/262144 as (256 + mantissa) << exponent.
                // Example: 24 MHz Ref and 372803 Hz give 4066 units, which codes as mantissa 254
                // and exponent 4, about 372.8 kHz.
                int num4 = (int)Math.Round((double)(value / (referenceFrequency / 262144f)));
                if (num4 < 0x100)
                {
                    num4 = 0x100;
                }
                int num5 = 0;
                int num6 = num4 - 0x100;
                while (num6 > 0xff)
                {
                    num6 = (num4 / ((int)(((int)1) << ++num5))) - 0x100;
                }
                int num7 = 1;
                // Exponents above 3 are turned into a multiplier that doubles each step, up to
                // 128.
                while (num5 > 3)
                {
                    if (num7 < 0x80)
                    {
                        num7 = num7 << 1;
                    }
                    num5--;
                }
                // Above exponent 3 the coded step counts multiples of 511 (code 2 + k for k × 511 × 8 units);
                // a value between two multiples codes as the upper one with its own mantissa.
                this._stepsize = (ushort)((num7 > 1 ? 2 + ((256 + num6) * num7 + 510) / 511 : num5) << 8 | (num6 & 0xff));
                uint chanSpaceHz = (uint)Math.Round(referenceFrequency / 262144f * (256 + num6) * (((int)1) << num5) * num7);
                _sweepInfo.ChannelSpaceHz = chanSpaceHz;
            }
		}

		/// <summary>
		/// Changes the coded step, then works out the point count again against the stop the user
		/// asked for.
		/// </summary>
		public void IncrementStepSize()
		{
			if (this._stepsize < 0x3ff)
			{
                _stepsize++;
            }
            else
            {
				_stepsize += 0x100;
            }
			this.UpdateFreqRes();
            StopFrequency = _originalStop;
		}

		public void DecrementStepSize()
		{
			if (this._stepsize > 0)
			{
				if (_stepsize > 0x3ff)
				{
                    _stepsize = (ushort)((_stepsize - 0x100) | 0xff);
                }
                else
                {
					_stepsize--;
                }
				this.UpdateFreqRes();
				StopFrequency = _originalStop;
			}
		}

		private void UpdateFreqRes()
		{
			int shift = (_stepsize >> 8) & 0xFF;
			int num2 = _stepsize & 0xFF;
			int mult = 1;
			if (shift > 3)
			{
				if (num2 < 0xFF)
                {
                    mult = shift - 3;
                }
                else
                {
                    mult = shift - 2;
                }
                shift = 3;
				num2 = 0xFF;
				this._stepsize = (ushort)((((shift + mult) - 1) << 8) | (num2 & 0xFF));
			}
			uint num4 = (uint)Math.Round((float)((_capabilities.ReferenceFrequency / 262144f) * (256 + num2) * (((int)1) << shift) * mult));
			_sweepInfo.ChannelSpaceHz = num4;
		}

		public float[] FilterBandwidths
		{
			get
			{
                return _capabilities.FilterBandwidths;
			}
		}

		public TimeSpan SweepTime
		{
			get
			{
				// Time per point is 44e6/bandwidth + 1400 + 85 × reads microseconds, times the
				// point count, converted to ms. A bandwidth of 0 would divide by zero.
				return TimeSpan.FromMilliseconds((double)((long)NumberOfPoints * ((long)((44000000u / _sweepInfo.FilterBandwidth) + 0x578u) + (NumberOfReads * 0x55)) / 0x3e8L));
			}
		}

        public byte[] Bytes
        {
            get
            {
                return StructUtils.StructToBytes(this._sweepInfo);
            }
        }

        public IDeviceCapabilities Capabilities
        {
            get
            {
                return _capabilities;
            }
        }

        // Nested Types
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        private struct SweepInfo
        {
            public UInt32 StartFrequency;
            public UInt32 ChannelSpaceHz;
            public UInt32 FilterBandwidth;
            public UInt16 NumberOfPoints;
            public Byte NumberOfReads;

            static public byte[] ToBytes(ref SweepInfo sweepInfo)
            {
                int structureSize = Marshal.SizeOf(sweepInfo);
                byte[] bytes = new byte[structureSize];
                IntPtr ptr = Marshal.AllocHGlobal(structureSize);
                Marshal.StructureToPtr(sweepInfo, ptr, true);
                Marshal.Copy(ptr, bytes, 0, structureSize);
                Marshal.FreeHGlobal(ptr);
                return bytes;
            }

            static public void BytesToStruct(byte[] bytes, ref SweepInfo sweepInfo)
            {
                int structureSize = Marshal.SizeOf(sweepInfo);
                IntPtr ptr = Marshal.AllocHGlobal(structureSize);
                Marshal.Copy(bytes, 0, ptr, structureSize);
                sweepInfo = (SweepInfo)Marshal.PtrToStructure(ptr, typeof(SweepInfo));
                Marshal.FreeHGlobal(ptr);
            }
        }
	}
}
