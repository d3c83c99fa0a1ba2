/*
 * Holds one sweep configuration for the 24X hardware as a 17-byte buffer whose layout is the one
 * sent to the device, and converts between physical units and the device's register encodings. The
 * public properties keep no state of their own: each reads or writes fields of the nested
 * DeviceInfo buffer, using reference-frequency arithmetic from Capabilities24X. Start, step and
 * stop depend on one another, so they must be set in that order. The stop setter turns the span
 * into a point count using the current step, and may widen the step to do so. ToBytes hands out a
 * copy of the buffer.
 */
using System;
using RalnoVan.WiSpy.Capabilities;


namespace RalnoVan.Model
{
	/// <summary>
	/// CLASS SweepSettings24X
	/// manage all the settings and computation for a sweep with the WiSpy24x devices
    /// The layout of the _buffer field must not change.  It is used for bitshifting and telling the device stuff.  The device
    /// implements the same data layout.  Changing this will change the communication protocol with the device.
    /// </summary>
	public sealed class SweepSettings24X : ISweepSettings, ICloneable//SWEEP SETTINGS
	{
		/// <summary>
		/// Caps readings per sweep at 256 so the count minus one fits the single LastStepIndex
		/// byte; the same 256 is the base added to the step mantissa.
		/// </summary>
		const int MaxPoints = 256;
		const int MinPoints = 1;
        /// <summary>
        /// Fixed Hz offset: subtracted before a start frequency is encoded into FrequencyRegister
        /// and added back when decoded, so a zero register reads as 257000 Hz.
        /// </summary>
        const uint FREQ_ERROR = 257000;
        private readonly DeviceInfo _myDeviceInfo;
		private readonly IDeviceCapabilities _myDeviceCapabilities;

		#region CONSTRUCTOR
        private SweepSettings24X(DeviceInfo myDeviceInfo)
		{
            _myDeviceInfo = myDeviceInfo;
			// Each instance gets its own Capabilities24X, which supplies the reference frequency
			// and limits used by every conversion.
			this._myDeviceCapabilities = new Capabilities24X();
		}
	    /// <summary>
	    /// Starts from an all-zero buffer: one reading, register 0 (start reads back as
	    /// FREQ_ERROR), and mantissa and exponent 0, which give a step of
	    /// MyReferenceFrequency/1024.
	    /// </summary>
	    public SweepSettings24X():this(new DeviceInfo())
	    {

	    }
		#endregion CONSTRUCTOR

        /// <summary>
        /// Wraps the byte array sent to the device, and each property maps to fixed offsets. No
        /// property writes byte 0, so it keeps whatever the constructor's array held.
        /// </summary>
        private sealed class DeviceInfo
	    {
	        private readonly byte[] _buffer;

	        public DeviceInfo(byte[] initialData)
	        {
	            // Keeps the passed array itself, not a copy, so property writes change that array;
	            // Clone passes a fresh copy from ToBytes.
	            _buffer = initialData;
	        }

            public DeviceInfo():this(new byte[17])
            {
            }
	        public uint FrequencyRegister
            {
                // Reads bytes 1 to 3 as a 24-bit little-endian value.
                get { return (uint)_buffer[1] | (uint)_buffer[2] << 8 | (uint)_buffer[3] << 16; }
                set
                {
                    // Only the low 24 bits are stored: 0x123456 becomes byte 1 = 0x56, byte 2 =
                    // 0x34, byte 3 = 0x12, and higher bits are dropped.
                    _buffer[1] = (byte)(value & 0xFF);
                    _buffer[2] = (byte)((value & 0xFF00) >> 8);
                    _buffer[3] = (byte)((value & 0xFF0000) >> 16);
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
            public byte FilterBandwidthIndex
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
            public byte MyReadingsPerStep
            {
                get { return _buffer[9]; }
                set { _buffer[9] = value; }
            }
	        /// <summary>
	        /// Write-only 32-bit little-endian field in bytes 10 to 13; the class reads the start
	        /// back only from FrequencyRegister.
	        /// </summary>
	        public uint FrequencyKHz
            {
                set
                {
                    _buffer[10] = (byte)(value & 0xFF);
                    _buffer[11] = (byte)((value & 0xFF00) >> 8);
                    _buffer[12] = (byte)((value & 0xFF0000) >> 16);
                    _buffer[13] = (byte)((value & 0xFF000000) >> 24);
                }
            }

            /// <summary>
            /// Write-only 24-bit little-endian field in bytes 14 to 16, filled by the MyStepSizeHz
            /// setter.
            /// </summary>
            public uint ChannelSpaceKHz
            {
                set
                {
                    _buffer[14] = (byte)(value & 0xFF);
                    _buffer[15] = (byte)((value & 0xFF00) >> 8);
                    _buffer[16] = (byte)((value & 0xFF0000) >> 16);
                }
            }
	        public byte[] ToBytes
	        {
	            get
	            {
	                // Returns a copy, so callers that modify the array do not alter these
	                // settings.
	                var rtn = new byte[_buffer.Length];
	                Array.Copy(_buffer,rtn,_buffer.Length);
	                return rtn;
	            }
	        }
	    }
		#region PROPERTIES

		public string MyName { get; set; }
		
        public byte MyBandwidthAverage
        {
            get { return _myDeviceInfo.BandwidthAverage; }
            set { _myDeviceInfo.BandwidthAverage = value; }
        }

		/// <summary>
		/// PROPERTY MyFilterIntervalKHzArray
		/// </summary>
		public float[] MyFilterBandwidthKhzArray
		{
			get { return this._myDeviceCapabilities.MyFilterBandwidthKhzArray; }
		}

		/// <summary>
		/// PROPERTY MyFilterBandwidthIndex
		/// </summary>
		public uint MyFilterBandwidthIndex
		{
			get { return this._myDeviceInfo.FilterBandwidthIndex; }
            set 
			{
                if (value >= MyFilterBandwidthKhzArray.Length)
				{
					throw new IndexOutOfRangeException();
				}
                // Only the low 4 bits reach the buffer; the check above has already rejected
                // indexes outside the capability array.
                _myDeviceInfo.FilterBandwidthIndex = (byte)(value & 0x0F);
			}
		}


		/// <summary>
		/// PROPERTY MyFilterBandwidthKhz
		/// </summary>
		public float MyFilterBandwidthKhz
		{
			get { return MyFilterBandwidthKhzArray[MyFilterBandwidthIndex]; }
			set 
			{
				// Finds the nearest entry by walking the array until the distance to value starts
				// growing, then taking the previous index, so it relies on an ordered array. For
				// an array such as {10, 20, 40} and value 25, the distances are 15, 5 and 15, so
				// the scan stops at index 2 and selects index 1. Equal distances keep scanning, so
				// a tie picks the later entry.
				float min = Math.Abs(MyFilterBandwidthKhzArray[0] - value);	//the minimum difference between value and MyFilterBandwidthKhzArray[i]
				int i = 1;
				for (; i < MyFilterBandwidthKhzArray.Length; i++)
				{
					float diff = Math.Abs(MyFilterBandwidthKhzArray[i] - value);	//distance between 
					if (min < diff)
					{
						MyFilterBandwidthIndex = (uint)(i - 1);
						return;
					}
					min = diff;	
				}
                MyFilterBandwidthIndex = (uint)(MyFilterBandwidthKhzArray.Length - 1);
			}
		}


		/// <summary>
		/// PROPERTY MyStartFrequencyHz
		/// </summary>
		public float MyStartFrequencyHz
		{
            get
            {
                // Each register unit is MyReferenceFrequency/65536 Hz, and the offset is added on
                // top.
                return ((float)_myDeviceInfo.FrequencyRegister) * (_myDeviceCapabilities.MyReferenceFrequency / 65536f) + FREQ_ERROR;
            }
            set
            {
                var freq = value;
                var refFreq = _myDeviceCapabilities.MyReferenceFrequency/65536f;
                _myDeviceInfo.FrequencyRegister = (uint)Math.Round((freq - FREQ_ERROR) / refFreq, 0);
                // The stop getter is start plus (count - 1) times step, so reading it after the
                // start moved yields the same span at the new start. Assigning it back re-applies
                // the stop setter's count and clamping rules to that span.
                MyStopFrequencyHz = MyStopFrequencyHz;
                // Uses the quantised start read back from the register, so this field matches the
                // register, rounded to whole kHz.
                _myDeviceInfo.FrequencyKHz = (uint)Math.Round(MyStartFrequencyHz / 1000d);
            }
		}


		/// <summary>
		/// PROPERTY MyStopFrequencyHz
		/// </summary>
		public float MyStopFrequencyHz
		{
			get { return this.MyStartFrequencyHz + (float)(MyReadingsPerSweep - 1) * this.MyStepSizeHz; }
            set
            {
                var deltaF = value - MyStartFrequencyHz;
                if (deltaF <= 0.0f)
                {
                    // A stop at or below the start leaves a single reading, which
                    // CanBeAppliedToDevice then rejects because start is not below stop.
                    _myDeviceInfo.LastStepIndex = 0;
                }
                else
                {
                    // Adds 1 because N steps span N+1 points. For example, a 95 MHz span at a
                    // 333.3 kHz step gives round(285.03) + 1 = 286 points, which takes the branch
                    // below.
                    uint lsi = ((uint)Math.Round(deltaF / MyStepSizeHz)) + 1;
                    if (lsi > MaxPoints)
                    {
                        // If the span needs more than 256 points, the step is widened to span/256.
                        // The floored count is then capped at 256.
                        MyStepSizeHz = deltaF / MaxPoints;
                        // MyStepSizeHz here returns the quantised step written by the setter, not
                        // exactly deltaF/256, so the floored count can differ from 256 before the
                        // cap.
                        lsi = Math.Min((uint)Math.Floor(deltaF / MyStepSizeHz), (uint)MaxPoints); // Round Down
                    }
                    else if (lsi < 1)
                    {
                        lsi = 1;
                    }
                    // lsi is at most 256 here, so count minus one fits a byte (0 to 255).
                    _myDeviceInfo.LastStepIndex = (byte)(lsi-1);
                }
            }
		}


		/// <summary>
		/// PROPERTY MyReadingsPerSweep
		/// </summary>
		public uint MyReadingsPerSweep
		{
            get { return _myDeviceInfo.LastStepIndex + 1u; }
		}


		/// <summary>
		/// PROPERTY MyStepSizeHz
		/// </summary>
		public float MyStepSizeHz
		{
			get
			{
				// One step unit is MyReferenceFrequency/262144 Hz, and the step is (256 +
				// mantissa) units times 2 to the exponent.
				float val = (this._myDeviceCapabilities.MyReferenceFrequency/262144.0f);
                return (val * (MaxPoints + _myDeviceInfo.Mantissa)) * (1<<_myDeviceInfo.Exponent);
			}
			set
			{	//assigns right exponent and mantissa to DeviceInfo
				// Converts the request to whole units; anything under 256 units is raised to 256,
				// the smallest encodable step.
				int rStepSize = (int)Math.Round((value / (this._myDeviceCapabilities.MyReferenceFrequency / 262144.0f)));
				if (rStepSize < MaxPoints)
				{
					rStepSize = MaxPoints;
				}
				int pe = 0, mantissa = rStepSize - MaxPoints;	// pe = power exponent
				// Halves the unit count, at most three times, until the excess over 256 fits a
				// byte. For 700 units, one halving gives 350, so the mantissa is 94 and the
				// exponent is 1, which reads back as exactly 700 units.
				while (!(mantissa<=255) && pe < 3)
				{
					pe++;	//pe = pow_exp bit+1 where pow_exp is the power for 2^exp bit
					mantissa = (rStepSize / (1 << pe)) - MaxPoints;
				}
                if (!(mantissa <= 0xFF))
                {
                    // For 5000 units, the mantissa is still 369 after three halvings, so it is
                    // capped to 255, giving 511 × 8 = 4088 units, the largest step this encoding
                    // holds.
                    mantissa = 0xFF;
                }
			    _myDeviceInfo.Mantissa = (byte)mantissa;
				_myDeviceInfo.Exponent = (byte)pe;
			    // Reads back the quantised step so the channel-space bytes agree with the mantissa
			    // and exponent just written.
			    var khz = (uint)Math.Round(MyStepSizeHz);
				_myDeviceInfo.ChannelSpaceKHz = (khz);
			}
		}


		/// <summary>
		/// PROPERTY MyReadingsPerStep
		/// </summary>
		public byte MyReadingsPerStep
		{
            get { return _myDeviceInfo.MyReadingsPerStep; }
			set
			{
                _myDeviceInfo.MyReadingsPerStep = value;
			}
		}

		#endregion PROPERTIES



		#region METHODS

		public bool CanBeAppliedToDevice()
		{
			// Both ends must lie within the capability range, and start must be strictly below
			// stop.
			return (this.MyStartFrequencyHz >= this._myDeviceCapabilities.MyFrequencyMinHz) &&
                   (this.MyStartFrequencyHz <= this._myDeviceCapabilities.MyFrequencyMaxHz) && 
                   (this.MyStopFrequencyHz >= this._myDeviceCapabilities.MyFrequencyMinHz) && 
                   (this.MyStopFrequencyHz <= this._myDeviceCapabilities.MyFrequencyMaxHz) && 
                   (this.MyStartFrequencyHz < this.MyStopFrequencyHz);					
		}


		#endregion METHODS

        public byte[] ToBytes
        {
            get { return _myDeviceInfo.ToBytes; }
        }

        #region ICloneable Implementation

        public object Clone()
        {
            // The clone owns a separate copy of the buffer, so MyBandwidthAverage and every other
            // buffer field come across without shared state.
            var rtn = new SweepSettings24X(new DeviceInfo(_myDeviceInfo.ToBytes));
            rtn.MyName = MyName;
            // Re-running the step setter on the clone's own step re-derives mantissa and exponent
            // and rewrites the channel-space bytes.
            rtn.MyStepSizeHz = rtn.MyStepSizeHz;
            return rtn;
        }

        #endregion ICloneable Implementation
	}
}
