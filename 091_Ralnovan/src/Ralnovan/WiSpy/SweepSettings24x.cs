/*
 * Holds Wi-Spy 2.4x sweep settings as a 17-byte HID feature report and converts between Hz values
 * and the report's register fields. The setters clamp and quantize. StartFrequency rounds the
 * start to the frequency register and then re-applies StopFrequency, which recomputes the last
 * step index from the start and FreqResolution. FreqResolution is packed as a mantissa and an
 * exponent. _stepsize and the _original fields live outside the buffer, so Clone rebuilds
 * _stepsize and takes the other fields from the copied registers.
 */
using System;
using Ralnovan.WiSpy;

namespace RalnoVan.WiSpy {
    public class SweepSettings24x : ISweepSettings, ICloneable {
    /// <summary>
    /// Buffer layout: 0 report id, 1-3 frequency register, 4 mantissa, 5 exponent, 6 bandwidth
    /// index, 7 averages, 8 last step index, 9 reads, 10-13 start kHz, 14-16 channel spacing.
    /// Multi-byte fields are little-endian.
    /// </summary>
    private class SettingsBuffer {
        #region Variables
        private byte[] _buffer;
        #endregion

        internal SettingsBuffer(byte[] initialData) {
        // The array is kept rather than copied, so it is shared with the caller; Clone passes a
        // fresh copy.
        _buffer = initialData;
        }
        public SettingsBuffer() : this(new byte[17]) {}

        #region Properties
        public byte ReportId {
        get { return _buffer[0]; }
        set { _buffer[0] = value; }
        }

        public uint FrequencyRegister {
        get{ 
        return (uint) (_buffer[1] | (_buffer[2] << 8) | (_buffer[3] << 16));
        }
        set {
            _buffer[1] = (byte) (value & 0x0000ff);
            _buffer[2] = (byte) ((value & 0x00ff00) >> 8);
            _buffer[3] = (byte) ((value & 0xff0000) >> 16);
            }
        }

        public byte Mantissa {
        get { return _buffer[4]; }
        set { _buffer[4] = value; }
        }

        public byte Exponent {
        get { return _buffer[5]; }
        set { _buffer[5] = value; }
        }

        public byte Bandwidth {
        get { return _buffer[6]; }
        set { _buffer[6] = value; }
        }

        public byte BandwidthAverage {
        get { return _buffer[7]; }
        set { _buffer[7] = value; }
        }

        public byte LastStepIndex {
        get { return _buffer[8]; }
        set { _buffer[8] = value; }
        }

        public byte NumberOfReads {
        get { return _buffer[9]; }
        set { _buffer[9] = value; }
        }

        public uint FrequencyKHz {
        get {
            return (uint) (_buffer[10] | (_buffer[11] << 8) | (_buffer[12] << 16) | (_buffer[13] << 24));
        }
        set {
                _buffer[10] = (byte) ((value & 0x000000ff));
                _buffer[11] = (byte) ((value & 0x0000ff00) >> 8);
                _buffer[12] = (byte) ((value & 0x00ff0000) >> 16);
                _buffer[13] = (byte) ((value & 0xff000000) >> 24);
            }
        }

        public uint ChannelSpaceKHz {
        get {
            return (uint) (_buffer[14] | ( _buffer[15] << 8) | (_buffer[16] << 16));
        }
        set {
                _buffer[14] = (byte) ((value & 0x000000ff));
                _buffer[15] = (byte) ((value & 0x0000ff00) >> 8);
                _buffer[16] = (byte) ((value & 0x00ff0000) >> 16);
            }
        }

        public byte[] Bytes {
        get {
            // Returns a copy, so callers can edit it, as WiSpy24x does with byte 0, without
            // changing these settings.
            byte[] buf = new byte[_buffer.Length];
            Buffer.BlockCopy(_buffer, 0, buf, 0, _buffer.Length);
            return buf;
            }
        }
        #endregion
    }
    #region Variables
    private const int MaxPoints = 256;
    private const int MinPoints = 1;
    private SettingsBuffer _buffer;
    private IDeviceCapabilities _capabilities;
    /// <summary>
    /// Step counter kept beside the buffer; it stays 0 until FreqResolution is assigned.
    /// </summary>
    private ushort _stepsize;
    #endregion

    private SweepSettings24x(SettingsBuffer buffer) {
        _buffer = buffer;
        _capabilities = new Capabilities24x();
        _originalStart = StartFrequency;
        _originalStop = StopFrequency;
    }

    public SweepSettings24x() : this(new SettingsBuffer()) {}

    #region Public Properties
    private string _name = String.Empty;
    public string Name {
        get { return _name; }
        set { _name = value; }
    }
    /// <summary>
    /// Byte value sent to the device to specify # of measurements
    /// </summary>
    public byte BandwidthAverage {
        get { return _buffer.BandwidthAverage; }
        set { _buffer.BandwidthAverage = value; }
    }

    /// <summary>
    /// Filter bandwdith in kHz.
    /// </summary>
    public float FilterBandwidth {
        get { return FilterBandwidths[FilterBandwidthIndex]; }
        set {
            // Walks the table while the distance to value keeps shrinking and picks the entry just
            // before the first increase, which assumes the table is in ascending order. With a
            // table of 100, 200, 300 and a value of 210, the distances are 110, 10, then 90, so
            // index 1 is chosen. If the distances never rise, the last index is chosen.
            float delta = Math.Abs(FilterBandwidths[0] - value);
            float test;
            for (int i = 1; i < FilterBandwidths.Length; i++) {
                test = Math.Abs(FilterBandwidths[i] - value);
                if (delta < test) {
                FilterBandwidthIndex = (uint) (i -1);
                return;
                } else {
                delta = test;
                }
            }
            FilterBandwidthIndex = (uint) FilterBandwidths.Length - 1;
        }
    }
        
    public uint FilterBandwidthIndex {
        get { return _buffer.Bandwidth; }
        set { 
            // Indexes at or past the table length throw; only the low four bits are stored.
            if(value >= FilterBandwidths.Length) throw new IndexOutOfRangeException();
            _buffer.Bandwidth = (byte) (value & 0x0F); 
        }
    }
    float _originalStart;
    /// <summary>
    /// Start frequency of sweep in Hz
    /// </summary>
    public float StartFrequency {
        get { return (_buffer.FrequencyRegister * (_capabilities.ReferenceFrequency / 65536f)); }
        set {
        _originalStart = value;
        float startFreq;
        if (value < _capabilities.FrequencyMin) {
                startFreq = _capabilities.FrequencyMin;
                } else if (value > _capabilities.FrequencyMax) {
                startFreq = _capabilities.FrequencyMax;
                } else {
                startFreq = value;
                }

            //Set the Frequency offset register to the first frequency
            float freqRegResolution = _capabilities.ReferenceFrequency / 65536f;
            // The value is clamped to the device range and rounded to the nearest step of
            // ReferenceFrequency / 65536 Hz, so StartFrequency can differ slightly from what was
            // set. The self-assignment that follows re-applies the stop implied by the new start,
            // keeping the point count unless that stop passes FrequencyMax. The kHz register is
            // then written from the quantized start.
            _buffer.FrequencyRegister = (uint) Math.Round(startFreq / freqRegResolution, 0);

            // Re-calculate the end frequency if necessary
            StopFrequency = StopFrequency;              

            //Set the start freq KHz register
            _buffer.FrequencyKHz = (uint) Math.Round(StartFrequency / 1000);
        }
    }

    float _originalStop;
    /// <summary>
    /// Last frequency to sample before wrapping in Hz
    /// </summary>
    public float StopFrequency {
        get { return StartFrequency + (NumberOfPoints -1) * FreqResolution; }
        set {
            // The unclamped request is kept so that IncrementStepSize and DecrementStepSize can
            // re-apply it after a step change.
            _originalStop = value;
            if (value > _capabilities.FrequencyMax) {
            value = _capabilities.FrequencyMax;
            } else if (value < _capabilities.FrequencyMin) {
            value = _capabilities.FrequencyMin;
            }

            float totalBand = value - StartFrequency;

            // A stop at or below the start yields a single point.
            if (totalBand <= 0){
            _buffer.LastStepIndex = 0;
            return;
            }
            // Points = round(band / resolution) + 1. Above 256 points, the resolution is widened
            // to band / 256 and the count is recomputed. For example, a 100 MHz band at 250 kHz
            // gives 401 points, so the step becomes about 390.6 kHz before quantization. The count
            // is then floor(band / actual step), capped at 256 and stored as count minus one.
            uint numChannels = (uint) Math.Round(totalBand / FreqResolution) + 1;
            if (numChannels > MaxPoints) {
            FreqResolution = totalBand / MaxPoints;
            numChannels = (ushort) Math.Min(Math.Floor(totalBand / FreqResolution), MaxPoints);
            } else if (numChannels < MinPoints) {
            numChannels = MinPoints;
            }

            // LastStepIndex = numChannels-1
            _buffer.LastStepIndex = (byte) (numChannels -1);
        }
    }

    /// <summary>
    /// Number of points the current configuration will return
    /// </summary>
    public uint NumberOfPoints { 
        get { return _buffer.LastStepIndex+1u; }         
    }

    /// <summary>
    /// Resolution between samples in Hz.
    /// </summary>
    public float FreqResolution {
        get {
            float freqRegResolution = _capabilities.ReferenceFrequency /262144f;
                // Step = ReferenceFrequency / 262144 × (256 + mantissa) × 2^exponent.
                return (freqRegResolution * (MaxPoints+_buffer.Mantissa) * (1<<_buffer.Exponent));
        }
        set {
            // The request is converted to units of ReferenceFrequency / 262144, with a minimum of
            // 256 units. The exponent grows up to 3 until the mantissa fits a byte. Example: 700
            // units gives a mantissa of 444 at exponent 0, then 700 / 2 - 256 = 94 at exponent 1,
            // which encodes 350 × 2 = 700. The mantissa is capped at 255, so the largest step is
            // 511 × 8 = 4088 units.
            int stepSize = (int) Math.Round(value / (_capabilities.ReferenceFrequency / 262144f));

            if (stepSize < MaxPoints) {
                stepSize = MaxPoints;
            }

            int Exp=0;
            int Mant = stepSize - MaxPoints;

            while ((Mant > 0xff) && (Exp < 3))
            {
                Exp++;
                Mant = (stepSize / (1 << Exp)) - MaxPoints;
            }

            if (Mant > 0xff) {
                Mant = 0xff;
            }

            _buffer.Mantissa = (byte) Mant;
            _buffer.Exponent = (byte) Exp;

            // Packs the exponent and mantissa into the counter used by IncrementStepSize and
            // DecrementStepSize.
            _stepsize = (ushort)((Exp << 8) | (Mant & 0xff));

            // Set channel spacing register
            uint chanSpace = (uint) Math.Round(FreqResolution);
            // The channel spacing register takes the rounded resolution actually encoded, not the
            // requested value.
            _buffer.ChannelSpaceKHz = chanSpace;
        }
    }

    /// <summary>
    /// Number of reads at each frequency.
    /// </summary>
    public byte NumberOfReads {
        get {return _buffer.NumberOfReads; }
        set {_buffer.NumberOfReads = value; }
    }    
    #endregion

    public float[] FilterBandwidths {
        get { return _capabilities.FilterBandwidths; }
    }

    /// <summary>
    /// Time to perform one sweep.
    /// </summary>
    public TimeSpan SweepTime {
        get {
            return TimeSpan.FromMilliseconds(NumberOfPoints * 1.37f);
        }
    }

    /// <summary>
    /// Properties of the device these settings are to be used with.
    /// </summary>
    public IDeviceCapabilities Capabilities {
            get { return _capabilities; }
    }

    #region Methods
    /// <summary>
    /// Increases step size by one step, up to the largest step size
    /// </summary>
    public void IncrementStepSize() {
        // The counter runs from 0 to 0x3ff, covering exponent 0-3 and mantissa 0-255. Stepping
        // past mantissa 255 carries into the exponent, so 0x0FF to 0x100 moves from 511 to 512
        // units. The last requested stop is then re-applied to recompute the point count.
        if (_stepsize < 0x3ff) {
            _stepsize++;
            UpdateFreqRes();
            StopFrequency = _originalStop;
        }
    }

    public void DecrementStepSize() {
        if (_stepsize > 0) {
            _stepsize--;
            UpdateFreqRes();
            StopFrequency = _originalStop;
        }
    }

    private void UpdateFreqRes() {
        int Exp =  _stepsize >> 8 & 0xff;
        int Mant = _stepsize & 0xff;

        _buffer.Mantissa = (byte) Mant;
        _buffer.Exponent = (byte) Exp;

        float freqStepSize = (_capabilities.ReferenceFrequency / 262144 * (256+Mant) * (1<<Exp));
        uint chanSpace = (uint) Math.Round(freqStepSize);
        _buffer.ChannelSpaceKHz = chanSpace;
    }

    /// <summary>
    /// Gets the HID settings report buffer
    /// </summary>
    public byte[] Bytes {
        get { return _buffer.Bytes; }
    }

    /// <summary>
    /// Creates a deep copy of the current sweep settings.
    /// </summary>
    /// <returns>Duplicated sweep settings object.</returns>
    public object Clone() {
        SweepSettings24x ss = new SweepSettings24x(new SettingsBuffer(_buffer.Bytes));
        // Re-assigning FreqResolution rebuilds _stepsize, which is not stored in the buffer, from
        // the copied mantissa and exponent.
        ss.FreqResolution = ss.FreqResolution;
        return ss;
    }
    #endregion
    }
}
