/*
 * Builds a sweep configuration for a V3 device from a preset, snapping each requested value to one
 * the hardware can produce, and serializes it into a command. The constructor calls Compose, which
 * writes the preset through the overriding setters. The setters must run in the order Compose
 * uses, because the stop setter reads the StartFreqHz and StepSizeHz already stored. The start
 * setter also changes DeviceParameters.ItsBandIndex, which is shared state.
 */
using System;

using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Models;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Extensions;

namespace RalnoVan.WiSpy.Configs
{
    public class DeviceConfigV3 : DeviceConfig
    {
        /// <summary>
        /// Entries of FilterBwKhzArray are in kHz, and this factor turns them into the Hz values
        /// stored in FilterBwHz.
        /// </summary>
        private const float KhzToHz = 1000f;

        #region Class directives

        public DeviceConfigV3(/*In*/ PresetConfig pc) : base() => Compose(pc);

        #endregion // Class directives

        #region Class auto-defined properties

        public override uint ItsFilterBwIndex
        {
            get
            {
                return base.FilterBwIndex;
            }
            set
            {
                // The index must fall inside the table; setting it also rewrites FilterBwHz, so
                // the index and the Hz value stay paired.
                if (value >= FilterBwKhzArray.Length)
                {
                    throw new IndexOutOfRangeException();
                }
                base.FilterBwIndex = value;
                base.FilterBwHz = (uint)Math.Round(FilterBwKhzArray[value] * KhzToHz);
            }
        }

        public override uint ItsFilterBwHz
        {
            get
            {
                return (uint)(FilterBwKhzArray[FilterBwIndex] * KhzToHz);
            }
            set
            {
                // Nearest-entry search that assumes an ascending table. It stops at the first
                // entry whose distance grows and keeps the one before it. For a table of 100, 200,
                // 300 kHz and 180000 Hz, the distances are 80, 20, 120, so index 1 (200 kHz) is
                // kept. On a tie the later entry wins, because only a strictly larger distance
                // stops the search.
                float setVal = value / KhzToHz;
                float distFound = Math.Abs(FilterBwKhzArray[0] - setVal);
                int indexFound = 1;
                for (; indexFound < FilterBwKhzArray.Length; indexFound++)
                {
                    float distCurr = Math.Abs(FilterBwKhzArray[indexFound] - setVal);
                    if (distFound < distCurr)
                    {
                        base.FilterBwIndex = (uint)(indexFound - 1);
                        base.FilterBwHz = (uint)Math.Round(FilterBwKhzArray[FilterBwIndex] * KhzToHz);
                        return;
                    }
                    distFound = distCurr;
                }
                // The distance never grew, so the request is at or above the last entry and the
                // top entry is chosen.
                base.FilterBwIndex = (uint)(FilterBwKhzArray.Length - 1);
                base.FilterBwHz = (uint)Math.Round(FilterBwKhzArray[FilterBwIndex] * KhzToHz);
            }
        }

        public override ushort ItsPointsPerSweep
        {
            get
            {
                return base.PointsPerSweep;
            }
        }

        public override ulong ItsStartFreqHz
        {
            get
            {
                return base.StartFreqHz;
            }
            set
            {
                float freqVal = ComputeFreqKhz(value);
                base.StartFreqHz = (ulong)Math.Round(freqVal);
            }
        }

        public override uint ItsStepSizeHz
        {
            get
            {
                return base.StepSizeHz;
            }
            set
            {
                uint computedStepHz = default;
                // Caps the step at the span between the frequency limits divided by 2048.
                uint maxStep = (uint)((DeviceParameters.ItsFrequencyMaxHz - DeviceParameters.ItsFrequencyMinHz) / 2048);
                if (value > maxStep)
                {
                    value = maxStep;
                }
                // Converts the step into units of ItsReferenceHz/65536, with a minimum of 50
                // units.
                int stepVal = (int)Math.Round(value / (DeviceParameters.ItsReferenceHz / 65536.0));
                int lo_lt = 50;
                if (stepVal < lo_lt)
                {
                    stepVal = lo_lt;
                }
                // Halves the step until the low count above 50 is at most 52. For 300 units, 250
                // becomes 100 and then 25, giving shift 2 and a value of (50+25)*4 = 300.
                int shift = 0;
                int lo_cnt = stepVal - lo_lt;
                while (lo_cnt > 52)
                {
                    shift++;
                    lo_cnt = stepVal / (1 << shift) - lo_lt;
                }
                // Each shift above 3 is moved into hi_cnt by doubling it. hi_cnt stops growing at
                // 32, and shift ends at 3 or less.
                int hi_cnt = 1;
                for (; shift > 3; shift--)
                {
                    if (hi_cnt < 32)
                    {
                        hi_cnt = hi_cnt << 1;
                    }
                }
                // The step is rebuilt from the quantized counts, so StepSizeHz holds the step the
                // divider can produce rather than the requested value.
                computedStepHz = (uint)Math.Round(DeviceParameters.ItsReferenceHz / 65536.0 * (lo_lt + lo_cnt) * (1 << shift) * hi_cnt);
                base.StepSizeHz = computedStepHz;
            }
        }

        public override ulong ItsStopFreqHz
        {
            get
            {
                // The stop frequency is derived from start, step and point count and is never
                // stored.
                return StartFreqHz + (PointsPerSweep - 1UL) * StepSizeHz;
            }
            set
            {
                ushort minPointsPerSweep = DeviceParameters.ItsMinPointsPerSweep;
                ushort maxPointsPerSweep = DeviceParameters.ItsMaxPointsPerSweep;
                // A stop at or below the start gives a span of 0, which falls through to the
                // minimum point count.
                ulong stopFreqHz = value > StartFreqHz ? value - StartFreqHz : 0;
                if (stopFreqHz > 0)
                {
                    // The point count is the span divided by the step, rounded, plus one. A
                    // 1,000,000 Hz span with a 10,000 Hz step gives 101 points.
                    ushort pointsPerSweep = (ushort)(Math.Round((float)stopFreqHz / (float)StepSizeHz) + 1);
                    if (pointsPerSweep > maxPointsPerSweep)
                    {
                        // The widened step goes through ItsStepSizeHz, so it gets the divider
                        // rounding.
                        ItsStepSizeHz = (uint)stopFreqHz / maxPointsPerSweep;
                        // After widening, the count is recomputed by flooring against the new step
                        // and capped at the maximum.
                        pointsPerSweep = (ushort)Math.Min(Math.Floor((float)stopFreqHz / (float)StepSizeHz), maxPointsPerSweep);
                    }
                    else if (pointsPerSweep < minPointsPerSweep)
                    {
                        pointsPerSweep = minPointsPerSweep;
                    }
                    base.PointsPerSweep = pointsPerSweep;
                }
                else
                {
                    base.PointsPerSweep = minPointsPerSweep;
                }
            }
        }

        #endregion // Class auto-defined properties

        #region Private member functions

        /// <summary>
        /// Step is set before start, so its clamp uses whatever limits DeviceParameters reports
        /// before SelectBand runs for this preset.
        /// </summary>
        private void Compose(/*In*/ PresetConfig pc)
        {
            ItsDeviceIdentifier = pc.ItsDeviceIdentifier;
            ItsFilterBwHz = (uint)pc.ItsBandwidthHz;
            ItsStepSizeHz = (uint)pc.ItsStepSizeHz;
            ItsStartFreqHz = (ulong)pc.ItsStartFrequencyHz;
            ItsStopFreqHz = (ulong)pc.ItsStopFrequencyHz;
            ItsDwellTime = pc.ItsDwellTime10XUs;
            ItsName = pc.ItsName;
            ItsDitherSteps = pc.ItsDitherSteps;
            ItsConfigTag = pc.ItsConfigTag;
            ItsSquelchFlag = pc.ItsSquelchFlag;
        }

        /// <summary>
        /// Rounds the frequency to the nearest multiple of ItsReferenceHz/65536 and returns the
        /// result in Hz, after choosing the band.
        /// </summary>
        private float ComputeFreqKhz(float val)
        {
            SelectBand(val);
            float quanta = (float)Math.Round(val / (DeviceParameters.ItsReferenceHz / 256 / 256), 0);
            return (float)Math.Round(DeviceParameters.ItsReferenceHz / 256 / 256 * quanta, 0);
        }

        /// <summary>
        /// Scans the bands in order and leaves ItsBandIndex on the first band containing the
        /// frequency. Below band 0's minimum it stays at 0, and if no band matches it stays at the
        /// last band.
        /// </summary>
        private void SelectBand(float freqHz)
        {
            for (int bandIndex = 0; bandIndex < DeviceParameters.ItsNumberOfBands; bandIndex++)
            {
                DeviceParameters.ItsBandIndex = bandIndex;
                if (bandIndex == 0 && freqHz < DeviceParameters.ItsFrequencyMinHz)
                {
                    return;
                }
                if (freqHz >= DeviceParameters.ItsFrequencyMinHz && freqHz <= DeviceParameters.ItsFrequencyMaxHz)
                {
                    return;
                }
            }
        }

        #endregion // Private member functions

        #region Overridden base member functions

        /// <summary>
        /// Caches the config and feature commands and returns this instance so calls can be
        /// chained.
        /// </summary>
        internal override DeviceConfig FactoryPopulateDefaultConfigValues()
        {
            ItsDefaultConfigCommand = ComposeWiSpyCommand(WiSpyCommandEnum.Config);
            ItsFeatureConfigCommand = ComposeWiSpyFeatureCommand();
            return this;
        }

        internal override WiSpyCommand ComposeWiSpyCommand(/*In*/ WiSpyCommandEnum cmdEnum)
        {
            byte[] buffer;
            WiSpyCommandV3 ret;
            ret = new WiSpyCommandV3();
            // The start frequency comes from ItsStartFreqKhz, while step, filter bandwidth and
            // points come from the overriding getters.
            ret.ItsStartFreq = (uint)ItsStartFreqKhz;
            ret.ItsStepSize = ItsStepSizeHz;
            ret.ItsFilterBw = ItsFilterBwHz;
            ret.ItsPointsPerSweep = ItsPointsPerSweep;
            ret.ItsDwellTime = ItsDwellTime;
            WiSpyBaseCommand hid_cmd = ComposeBaseCommand(cmdEnum);
            // The filled command object is serialized to bytes and paired with the base command
            // built for cmdEnum.
            buffer = ObjectExtensions.ToByteArray(ret);
            return new WiSpyCommand(hid_cmd, buffer);
        }

        #endregion // Overridden base member functions
    }
}
