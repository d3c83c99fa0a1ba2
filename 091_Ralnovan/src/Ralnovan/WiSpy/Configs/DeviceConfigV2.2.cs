/*
 * Converts a preset's frequency range, step, filter bandwidth and dwell time into device fields
 * and packs them into a configuration command. The raw range is kept in StartFreqHz and
 * StopFreqHz. The setters derive hv from the start frequency, hu and ht from the step, and hw from
 * the point count, and they call each other: setting the start re-runs the stop setter, and
 * setting the step recomputes the point count from the raw range. ComposeWiSpyCommand then writes
 * the derived fields low byte first.
 */
using System;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Extensions;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.WiSpy.Configs
{
    public partial class DeviceConfigV2 : DeviceConfig
    {
        #region ints
        /// <summary>
        /// Stores one less than the point count, so the byte range 0..255 covers 1..256 points.
        /// </summary>
        private byte bytePointsPerSweep
        {
            get
            {
                return hw;
            }
            set
            {
                hw = value;
            }
        }
        #endregion

        #region Its

        public override ushort ItsPointsPerSweep
        {
            get
            {
                return (ushort)(bytePointsPerSweep + 1);
            }
        }

        public override uint ItsFilterBwIndex
        {
            get
            {
                return (FilterBwIndex);
            }
            set
            {
                // Values from 0 to the array length minus one are accepted, but only the low two
                // bits are kept.
                if (value >= FilterBwKhzArray.Length)
                    throw new IndexOutOfRangeException();
                FilterBwIndex = (byte)(value & 3);
            }
        }

        public override uint ItsFilterBwHz
        {
            get
            {
                return ((uint)(FilterBwKhzArray[FilterBwIndex] * 1000.0f));
            }
            set
            {
                // Truncates to whole kHz, so 12999 Hz is matched as 12 kHz.
                value = ((uint)(value / 1000.0f));
                float minDiff = Math.Abs(FilterBwKhzArray[0] - value);
                // Takes the entry before the first one whose distance grows. For an ascending
                // table such as 5, 10, 20 kHz and a target of 12, the distances are 7, 2, 8, so
                // index 1 is chosen. On equal distances the scan moves on to the later entry.
                for (int ii = 1; ii < FilterBwKhzArray.Length; ii++)
                {
                    float diff = Math.Abs(FilterBwKhzArray[ii] - value);
                    if (minDiff < diff)
                    {
                        FilterBwIndex = (uint)(ii - 1);
                        return;
                    }
                    minDiff = diff;
                }
                FilterBwIndex = (uint)(FilterBwKhzArray.Length - 1);
            }
        }

        public override ulong ItsStartFreqHz
        {
            get
            {
                // Returns the start rebuilt from hv, so it can differ from the raw StartFreqHz by
                // up to half a unit.
                return ((uint)(hv * (DeviceParameters.ItsReferenceHz / 1000.0f)) + ModuleOffsetHz);
            }
            set
            {
                StartFreqHz = value;
                float modFreq = DeviceParameters.ItsReferenceHz / 1000.0f;
                hv = (uint)Math.Round((double)(((float)(StartFreqHz - ModuleOffsetHz)) / modFreq));
                // Re-assigning the stop re-checks the point count against the device limits.
                ItsStopFreqHz = ItsStopFreqHz;
            }
        }

        public override uint ItsStepSizeHz
        {
            get
            {
                return ((uint)(DeviceParameters.ItsReferenceHz / 1000.0f * (50 + hu) * (1 << (ht & 3))));
            }
            set
            {
                // The step is quantised to reference units, raised to at least 50, and then stored
                // as (50 + hu) << ht.
                int stepUnits = (int)Math.Round((double)(((float)value) / (DeviceParameters.ItsReferenceHz / 1000.0f)));
                if (stepUnits < 50)
                {
                    stepUnits = 50;
                }

                int shift = 0;
                int multiplier = stepUnits - 50;
                // Doubles the shift until the multiplier fits in a byte, up to a shift of 3. For
                // example, 400 units give 350 at shift 0 and 400/2 - 50 = 150 at shift 1, so hu =
                // 150 and ht = 1.
                while (multiplier > 255 && shift < 3)
                {
                    shift++;
                    multiplier = stepUnits / (1 << (shift & 3)) - 50;
                }
                if (multiplier > 255)
                {
                    multiplier = 255;
                }
                hu = (byte)multiplier;
                ht = (byte)shift;

                float diff = (float)StopFreqHz - (StartFreqHz);
                // Recomputes the point count from the raw range over the quantised step.
                PointsPerSweep = (ushort)Math.Round((double)(diff / ItsStepSizeHz + 1.0F));
            }
        }

        public override ulong ItsStopFreqHz
        {
            get
            {
                return (StartFreqHz + (uint)((PointsPerSweep - 1) * ((long)ItsStepSizeHz)));
            }
            set
            {
                ushort maxPointsPerSweep = DeviceParameters.ItsMaxPointsPerSweep;
                ushort minPointsPerSweep = DeviceParameters.ItsMinPointsPerSweep;
                // The requested stop is not stored. Only the point count derived from it is kept.
                ulong diff = value - StartFreqHz;

                if (diff > 0)
                {
                    if (PointsPerSweep > maxPointsPerSweep)
                    {
                        // When too many points are needed, the step is widened so the range fits
                        // within the maximum number of points.
                        ItsStepSizeHz = (uint)diff / maxPointsPerSweep;
                        PointsPerSweep = (ushort)Math.Min(maxPointsPerSweep, Math.Floor((double)((float)diff / (float)ItsStepSizeHz)));
                    }
                    else if (PointsPerSweep < minPointsPerSweep)
                    {
                        PointsPerSweep = minPointsPerSweep;
                    }
                    bytePointsPerSweep = (byte)(PointsPerSweep - 1);
                }
                else
                {
                    // If the stop is not past the start, a single point is swept.
                    bytePointsPerSweep = 0;
                }
            }
        }
        #endregion

        #region ctors
        public DeviceConfigV2(PresetConfig pc)
            : base()
        {
            Configure(pc);
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Builds both cached commands from the current fields and returns this instance so the
        /// call can be chained.
        /// </summary>
        internal override DeviceConfig FactoryPopulateDefaultConfigValues()
        {
            ItsDefaultConfigCommand = ComposeWiSpyCommand(WiSpyCommandEnum.Config);
            ItsFeatureConfigCommand = ComposeWiSpyFeatureCommand();
            return this;
        }
        internal override WiSpyCommand ComposeWiSpyCommand(WiSpyCommandEnum command)
        {
            FeatureConfigCommandCL2 items = new FeatureConfigCommandCL2();
            // The start in kHz, rounded, is sent alongside the encoded hv.
            var hwFreq = (uint)Math.Round((double)this.ItsStartFreqKhz);

            items.ItsReserved0 = (byte)0x00;
            // hv is sent as three bytes, low byte first, so bits above 24 are dropped.
            items.ItsHwStartFreq0 = (byte)(hv & 0xFF);
            items.ItsHwStartFreq1 = (byte)((hv >> 8) & 0xFF);
            items.ItsHwStartFreq2 = (byte)((hv >> 16) & 0xFF);
            items.ItsStepMultiplier = hu;
            items.ItsStepShift = ht;
            items.ItsFilterBwIndex = (byte)ItsFilterBwIndex;
            items.ItsReserved1 = (byte)0x00;
            items.ItsPointsPerSweep = this.bytePointsPerSweep;
            items.ItsDwellTime = this.ItsDwellTime;
            items.ItsStartFreqKhz0 = (byte)(hwFreq & 0xFF);
            items.ItsStartFreqKhz1 = (byte)((hwFreq >> 8) & 0xFF);
            items.ItsStartFreqKhz2 = (byte)((hwFreq >> 16) & 0xFF);
            items.ItsStartFreqKhz3 = (byte)((hwFreq >> 24) & 0xFF);
            items.ItsStepSizeHz0 = (byte)(ItsStepSizeHz & 0xFF);
            items.ItsStepSizeHz1 = (byte)((ItsStepSizeHz >> 8) & 0xFF);
            items.ItsStepSizeHz2 = (byte)((ItsStepSizeHz >> 16) & 0xFF);

            return new WiSpyCommand(items.ToByteArray());
        }
        private void Configure(PresetConfig pc)
        {
            // The raw range must be set before ItsStepSizeHz, because that setter reads it to
            // count points.
            StartFreqHz = (ulong)pc.ItsStartFrequencyHz;
            StopFreqHz = (ulong)pc.ItsStopFrequencyHz;
            ItsDeviceIdentifier = pc.ItsDeviceIdentifier;
            ItsFilterBwHz = (uint)pc.ItsBandwidthHz;
            ItsStepSizeHz = (uint)pc.ItsStepSizeHz;
            // This runs after the step so that hv and the stop check use the final step.
            ItsStartFreqHz = (uint)pc.ItsStartFrequencyHz;
            ItsStopFreqHz = (uint)pc.ItsStopFrequencyHz;
            ItsDwellTime = pc.ItsDwellTime10XUs;
            ItsName = pc.ItsName;
            ItsSquelchFlag = pc.ItsSquelchFlag;
        }
        #endregion
    }
}
