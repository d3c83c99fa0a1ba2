/*
 * Converts a preset's frequency, step, bandwidth and dwell settings into the WiSpy device's
 * quantized register fields, and packs them into a configuration command. Frequencies are stored
 * as multiples of the device reference clock: start as a 1/65536 fraction, step as a
 * mantissa/exponent pair. The start, step and stop setters call into one another, so the order of
 * assignments in the preset parser matters. The point count is kept as a last-point index, which
 * is the value sent to the device.
 */
using System;
using System.IO;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Extensions;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.WiSpy.Configs
{
    public class DeviceConfigV2 : DeviceConfig
    {
        private byte GetLastPointIndex() => LastPointIndex;
        private void SetLastPointIndex(byte index) => LastPointIndex = index;

        public override ushort ItsPointsPerSweep
        {
            get
            {
                // The stored value is the index of the last point, so the count is one more than
                // it.
                return (ushort)(GetLastPointIndex() + 1);
            }
        }

        public override uint ItsFilterBwIndex
        {
            get => FilterBwIndex;
            set
            {
                // Out-of-range indexes are rejected before the seven-bit mask is applied.
                if(value >= FilterBwKhzArray.Length)
                {
                    throw new InvalidDataException();
                }
                FilterBwIndex = (byte)(value & 0x7F);
            }
        }

        public override uint ItsFilterBwHz
        {
            get => (uint)(FilterBwKhzArray[(int)FilterBwIndex] * 1000.0f);
            set
            {   
                // The Hz input is cut down to whole kHz, so 1500 Hz becomes 1 kHz before matching.
                value = (uint)((float)value / 1000.0f);
                var minDiff = Math.Abs(FilterBwKhzArray[0] - (float)value);
                // Walks the table while the distance keeps shrinking and takes the entry just
                // before the first rise. For example, with a table of 1, 2, 5 kHz and an input of
                // 2 kHz, the distances are 1, 0, 3, so index 1 is chosen.
                for (var i = 1; i < FilterBwKhzArray.Length; i += 1) 
                {
                    var diff = Math.Abs(FilterBwKhzArray[i] - (float)value);
                    if (minDiff < diff)
                    {
                        FilterBwIndex = (uint)(i - 1);
                        return;
                    }
                    minDiff = diff;
                }
                // Reached when the distance never rises, which selects the last table entry.
                FilterBwIndex = (uint)(FilterBwKhzArray.Length - 1);
            }
        }

        public override ulong ItsStartFreqHz
        {
            get
            {
                return (uint)((float)StartFreqWord * (this.DeviceParameters.ItsReferenceHz / 65536f));
            }
            set
            {
                StartFreqHz = value;
                var freqResolutionHz = this.DeviceParameters.ItsReferenceHz / 65536f;
                // The start frequency becomes a word in units of reference/65536, rounded to the
                // nearest unit.
                StartFreqWord = (uint)Math.Round((float)StartFreqHz / freqResolutionHz, 0);
                // Assigning the stop frequency to itself runs its setter again, so the point count
                // is recomputed against the new start.
                ItsStopFreqHz = ItsStopFreqHz;
            }
        }

        public override uint ItsStepSizeHz
        {
            // The step is reference/2^18 × (256 + mantissa) × 2^exponent, with the exponent
            // limited to 0–3.
            get => (uint)(this.DeviceParameters.ItsReferenceHz / 262144f * (256 + StepSizeMantissa) * (1 << (StepSizeExponent & 3)));
            set
            {
                // Steps smaller than 256 units are raised to 256, which is the smallest step the
                // encoding can express.
                int stepUnits = (int)Math.Floor((float)value / (this.DeviceParameters.ItsReferenceHz / 262144f));
                if (stepUnits < 256)
                {
                    stepUnits = 256;
                }

                int exponent = 0;
                int mantissa = stepUnits - 256;
                // The exponent grows until the mantissa fits in a byte. For example, 600 units
                // gives a mantissa of 344 at exponent 0, then 600/2 − 256 = 44 at exponent 1. That
                // encodes 2 × 300 = 600 units.
                while (mantissa > 255 && exponent < 3)
                {
                    exponent += 1;
                    mantissa = stepUnits / (1 << (exponent & 3)) - 256;
                }
                if (mantissa > 255)
                {
                    mantissa = 255;
                }
                StepSizeMantissa = (byte)mantissa;
                StepSizeExponent = (byte)exponent;

                float spanHz = (float)StopFreqHz - (float)StartFreqHz;
                // The point count is rebuilt from the stored start/stop span and the step that was
                // actually encoded, not the requested one.
                PointsPerSweep = (ushort)Math.Floor(spanHz / (float)ItsStepSizeHz + 1f);
            }
        }

        public override ulong ItsStopFreqHz
        {
            get => StartFreqHz + (uint)((PointsPerSweep - 1) * (long)ItsStepSizeHz);
            set
            {
                ushort maxPoints = this.DeviceParameters.ItsMaxPointsPerSweep;
                ushort minPoints = this.DeviceParameters.ItsMinPointsPerSweep;
                ulong spanHz = value > StartFreqHz ? value - StartFreqHz : 0;

                // When the span is zero or negative, only a single point is configured and the
                // point count is left as it is.
                if (spanHz <= 0)
                {
                    SetLastPointIndex(0);
                    return;
                }

                if (PointsPerSweep > maxPoints)
                {
                    // Too many points means the step is widened to span/max, and the count is then
                    // recomputed and capped at the maximum.
                    ItsStepSizeHz = (uint)spanHz / maxPoints;
                    PointsPerSweep = (ushort)Math.Min(maxPoints, Math.Ceiling((float)spanHz / (float)ItsStepSizeHz));
                }
                else if (PointsPerSweep < minPoints)
                {
                    PointsPerSweep = minPoints;
                }

                // The count is kept as a byte-sized last-point index, which is what the command
                // carries.
                SetLastPointIndex((byte)(PointsPerSweep - 1));
            }
        }

        /// <summary>
        /// Using this construct allows us to base the protocol on presets
        /// </summary>
        /// <param name="pc"></param>
        public DeviceConfigV2(PresetConfig pc)
        {
            ParseConfigFromPreset(pc);
        }

        /// <summary>
        /// Compose all relevant device config commands, which will be sent separately
        /// </summary>
        internal override DeviceConfig ComposeWiSpyConfig()
        {
            // The default command is built first, then the feature command; returning this lets
            // callers chain.
            this.ItsDefaultConfigCommand = ComposeWiSpyDefaultFeatureCommand(WiSpyCommandEnum.SetConfig);
            this.ItsFeatureConfigCommand = ComposeWiSpyFeatureCommand();
            
            return this;
        }

        internal override WiSpyCommand ComposeWiSpyDefaultFeatureCommand(WiSpyCommandEnum command)
        {
            DeviceConfigV2SharesBytes deviceConfigBytes = new DeviceConfigV2SharesBytes();
            uint ourStartFreqKhz = (uint)Math.Floor(ItsStartFreqKhz);

            // The start word is sent as three bytes, low byte first. The start frequency in kHz
            // takes four bytes and the step in Hz takes three, all in the same order.
            deviceConfigBytes.commandId = 2;
            deviceConfigBytes.startFreqLSB = (byte)(StartFreqWord & 0xFF);
            deviceConfigBytes.startFreqMidB = (byte)((StartFreqWord >> 8) & 0xFF);
            deviceConfigBytes.startFreqMSB = (byte)((StartFreqWord >> 16) & 0xFF);
            deviceConfigBytes.stepSizeMantissa = StepSizeMantissa;
            deviceConfigBytes.stepSizeExponent = StepSizeExponent;
            deviceConfigBytes.filterBwIdx = (byte)(ItsFilterBwIndex);
            deviceConfigBytes.reservedByte = 0;
            // The device receives the index of the last point, not the point count.
            deviceConfigBytes.numSamplesPerSweep = GetLastPointIndex();
            deviceConfigBytes.dwellTimeByte = ItsDwellTime;
            deviceConfigBytes.startFreqKhzLSB = (byte)(ourStartFreqKhz & 0xFF);
            deviceConfigBytes.startFreqKhzMidLowB = (byte)((ourStartFreqKhz >> 8) & 0xFF);
            deviceConfigBytes.startFreqKhzMidHighB = (byte)((ourStartFreqKhz >> 16) & 0xFF);
            deviceConfigBytes.startFreqKhzMSB = (byte)((ourStartFreqKhz >> 24) & 0xFF);
            deviceConfigBytes.stepSizeLSB = (byte)(ItsStepSizeHz & 0xFF);
            deviceConfigBytes.stepSizeMidB = (byte)((ItsStepSizeHz >> 8) & 0xFF);
            deviceConfigBytes.stepSizeMSB = (byte)((ItsStepSizeHz >> 16) & 0xFF);

            return new WiSpyCommand(deviceConfigBytes.ToByteArray());
        }

        /// <summary>
        /// Internal method to parse config given a PresetConfig object
        /// </summary>
        /// <param name="pc"></param>
        private void ParseConfigFromPreset(PresetConfig pc)
        {
            // The raw start and stop values are set first because the step setter computes its
            // point count from them. The start setter then reruns the stop logic, and the stop
            // setter follows.
            StartFreqHz = (ulong)pc.ItsStartFrequencyHz;
            StopFreqHz = (ulong)pc.ItsStopFrequencyHz;
            ItsDeviceIdentifier = pc.ItsDeviceIdentifier;
            ItsFilterBwHz = (uint)pc.ItsBandwidthHz;
            ItsStepSizeHz = (uint)pc.ItsStepSizeHz;
            ItsStartFreqHz = (uint)pc.ItsStartFrequencyHz;
            ItsStopFreqHz = (uint)pc.ItsStopFrequencyHz;
            ItsDwellTime = pc.ItsDwellTime10XUs;
            ItsName = pc.ItsName;
            ItsSquelchFlag = pc.ItsSquelchFlag;
        }
    }
}
