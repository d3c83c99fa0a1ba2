/*
 * Holds one sweep setup for a WiSpy device and converts it between hertz and the device's encoded
 * fields: ht for start, hs and hr for step, hu for the point-count code and FilterBwIndex for
 * bandwidth. The hertz conversions go through DeviceParameters.ItsReferenceHz. The setters depend
 * on each other: the start setter re-runs the stop setter, and the step setter recomputes
 * PointsPerSweep from the stored StartFreqHz and StopFreqHz. ApplyPreset therefore sets values in
 * a fixed order. hv packs the encoded fields into a g record and stores its bytes as the default
 * command, next to a feature command.
 */
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Extensions;
using RalnoVan.WiSpy.Models;
using System;

namespace RalnoVan.WiSpy.Configs
{
    public class DeviceConfigV2 : DeviceConfig
    {
        /// <summary>
        /// The point-count code lives in hu, and these two accessors are the only code here that
        /// reads or writes it.
        /// </summary>
        private byte GetPointCountCode()
        {
            return hu;
        }

        private void SetPointCountCode(byte code)
        {
            hu = code;
        }

        public override ushort ItsPointsPerSweep
        {
            get
            {
                // Adds t.jo(3) back to the code, undoing the subtraction the stop setter makes
                // before it stores the code.
                return (ushort)(GetPointCountCode() + t.jo(3));
            }
        }

        public override uint ItsFilterBwIndex
        {
            get
            {
                return FilterBwIndex;
            }
            set
            {
                // The bounds check runs before masking, so the getter for ItsFilterBwHz can index
                // FilterBwKhzArray with the stored value.
                if (value >= FilterBwKhzArray.Length)
                    throw new IndexOutOfRangeException();

                FilterBwIndex = (byte)((int)value & t.jo(46));
                return;
            }

        }

        public override uint ItsFilterBwHz
        {
            get
            {
                return (uint)(FilterBwKhzArray[FilterBwIndex] * t.mw(46));
            }
            set
            {
                // Converts hertz into the table's units by dividing by the same factor the getter
                // multiplies by.
                value = (uint)((float)value / t.mw(46));

                float previousDifference = Math.Abs(FilterBwKhzArray[t.jo(41)] - (float)value);

                int i;

                float difference;

                // Walks the table and stops at the first entry that is farther from the target
                // than the entry before it, then picks that earlier entry. This gives the nearest
                // match only if the distances fall and then rise along the table.
                for (i = t.jo(3); i < FilterBwKhzArray.Length;)
                {
                    difference = Math.Abs(FilterBwKhzArray[i] - (float)value);

                    if (previousDifference < difference)
                    {
                        FilterBwIndex = (uint)(i - t.jo(3));
                        return;
                    }

                    previousDifference = difference;

                    i = i + t.jo(3);
                }

                // The distance never grew, so the last table entry is the closest.
                FilterBwIndex = (uint)(FilterBwKhzArray.Length - t.jo(3));

            }
        }

        public override ulong ItsStartFreqHz
        {
            get
            {
                // Start is ht reference units, each of ItsReferenceHz / t.mw(72), above an offset
                // of t.jo(69); the setter inverts this.
                return (uint)((uint)((float)ht * (DeviceParameters.ItsReferenceHz / t.mw(72))) + t.jo(69));
            }
            set
            {
                float referenceFrequency;

                // The raw start is stored first, so the stop getter and stop setter called on the
                // next lines already see the new start.
                StartFreqHz = value;

                referenceFrequency = (DeviceParameters.ItsReferenceHz / t.mw(72));

                ht = (uint)Math.Round(((float)(ulong)(((long)StartFreqHz) - t.jo(69)) / referenceFrequency), t.jo(41));

                // The getter yields the current stop from PointsPerSweep and the step. Passing it
                // to the setter recomputes the point-count code against the new start.
                ItsStopFreqHz = ItsStopFreqHz;
            }
        }

        public override uint ItsStepSizeHz
        {
            get
            {
                // Step is a mantissa/shift encoding: the base unit times (t.jo(50) + hs), then
                // multiplied by t.jo(3) shifted left by the masked hr.
                return (uint)(DeviceParameters.ItsReferenceHz / t.mw(73) * (t.jo(50) + hs) * (t.jo(3) << (hr & t.jo(43))));
            }
            set
            {
                int residualStepSize = (int)Math.Round((float)value / (DeviceParameters.ItsReferenceHz / t.mw(73)));

                // The floor keeps the mantissa computed below from going negative.
                if (residualStepSize < t.jo(50))
                    residualStepSize = t.jo(50);

                int attenuationStep = t.jo(41);

                int mantissa = residualStepSize - t.jo(50);

                // The shift count grows until the mantissa fits in t.jo(53) or the shift reaches
                // t.jo(4). Anything still too large is clamped just after the loop.
                while (mantissa > t.jo(53) && attenuationStep < t.jo(4))
                {
                    attenuationStep += t.jo(3);
                    mantissa = residualStepSize / (t.jo(3) << (attenuationStep & t.jo(43))) - t.jo(50);
                }

                if (mantissa > t.jo(53))
                    mantissa = t.jo(53);

                hs = (byte)mantissa;

                hr = (byte)attenuationStep;

                float frequencySpan = (float)StopFreqHz - (float)StartFreqHz;

                // Reads the quantized step back through the getter, so the point count matches
                // what the device will actually use.
                PointsPerSweep = ((ushort)Math.Round((frequencySpan / ((float)ItsStepSizeHz)) + t.mw(52)));
            }
        }

        public override ulong ItsStopFreqHz
        {
            get { return StartFreqHz + (uint)(((PointsPerSweep - t.jo(3))) * ((long)ItsStepSizeHz)); }
            set
            {
                ushort maxPointsPerSweep = DeviceParameters.ItsMaxPointsPerSweep;

                ushort minimumPointsPerSweep = DeviceParameters.ItsMinPointsPerSweep;

                ulong frequencyRange = value - StartFreqHz;

                // An empty range resets only the point-count code and leaves PointsPerSweep
                // untouched.
                if (frequencyRange <= (ulong)t.jo(41))
                {
                    SetPointCountCode((byte)t.jo(41));
                    return;
                }

                if (PointsPerSweep > maxPointsPerSweep)
                {
                    // Too many points: widen the step so the range fits in the maximum, then
                    // recount points against the rounded step.
                    ItsStepSizeHz = (uint)frequencyRange / maxPointsPerSweep;
                    PointsPerSweep = ((ushort)Math.Min(maxPointsPerSweep, Math.Floor((float)frequencyRange / ((float)ItsStepSizeHz))));
                }
                else if (PointsPerSweep < minimumPointsPerSweep)
                {
                    PointsPerSweep = minimumPointsPerSweep;
                }

                SetPointCountCode((byte)(PointsPerSweep - t.jo(3)));
            }
        }


        public DeviceConfigV2(PresetConfig pc)
        {
            ApplyPreset(pc);
        }

        /// <summary>
        /// Returns this so the call can be chained after the commands are built.
        /// </summary>
        internal override DeviceConfig hv()
        {
            WiSpyCommand command = __n5af0acca57065538ce20fc86(WiSpyCommandEnum.WiSpy2g4PointConfig);

            ItsDefaultConfigCommand = command;
            ItsFeatureConfigCommand = ComposeWiSpyFeatureCommand();

            return this;
        }

        /// <summary>
        /// Multi-byte values are split into single-byte fields by shifting and masking, starting
        /// with the unshifted low part.
        /// </summary>
        internal override WiSpyCommand __n5af0acca57065538ce20fc86(WiSpyCommandEnum i)
        {
            g command = new g();

            command.fw = (byte)t.jo(0);

            // Start in kHz fills four fields (gg to gj), while ht fills three (fx to fz).
            uint startFreqKhz = (uint)Math.Round(ItsStartFreqKhz);

            command.fx = (byte)(ht & t.jo(53));

            command.fy = (byte)((ht >> t.jo(8)) & t.jo(53));

            command.fz = (byte)((ht >> t.jo(48)) & t.jo(53));

            command.ga = hs;

            command.gb = hr;

            command.gc = (byte)ItsFilterBwIndex;

            command.gd = (byte)t.jo(41);

            command.ge = GetPointCountCode();

            command.gf = ItsDwellTime;

            command.gg = (byte)(startFreqKhz & t.jo(53));

            command.gh = (byte)((startFreqKhz >> t.jo(8)) & t.jo(53));

            command.gi = (byte)((startFreqKhz >> t.jo(48)) & t.jo(53));

            command.gj = (byte)((startFreqKhz >> t.jo(54)) & t.jo(53));

            command.gk = (byte)(ItsStepSizeHz & t.jo(53));

            command.gl = (byte)((ItsStepSizeHz >> t.jo(8)) & t.jo(53));

            command.gm = (byte)((ItsStepSizeHz >> t.jo(48)) & t.jo(53));

            return new WiSpyCommand(command.ToByteArray());
        }

        /// <summary>
        /// Raw start and stop come first because the step setter derives PointsPerSweep from them.
        /// The step is set before the start and stop setters, so the stop setter checks the point
        /// count against the final step.
        /// </summary>
        private void ApplyPreset(PresetConfig pc)
        {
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
