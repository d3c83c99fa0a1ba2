/*
 * Holds the sweep settings for a WiSpy device and turns them into command bytes. The public
 * properties convert between caller units (Hz, a bandwidth index, a point count) and raw byte
 * fields. Their setters call one another: setting the start frequency re-applies the stop
 * frequency, and setting the step size recomputes the point count from the stored start and stop.
 * The constructor applies a preset in a fixed order so that each setter sees the values set before
 * it. hv packs the raw and derived values into the static config command and also builds the
 * feature command.
 */
using System;
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Extensions;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.WiSpy.Configs
{
    /// <summary>
    /// Contains parameters that determine how the <see cref="WiSpyDevice"/> collects samples.
    /// </summary>
    public class DeviceConfigV2 : DeviceConfig
    {
        private byte RawPointsPerSweep()
        {
            return hu;
        }

        private void SetRawPointsPerSweep(byte val)
        {
            hu = val;
        }

        #region Published Properties

        public override ushort ItsPointsPerSweep
        {
            // Adds back the same offset that the stop-frequency setter subtracts before storing
            // the raw byte, so the stored and reported counts stay in step.
            get { return Convert.ToUInt16(RawPointsPerSweep() + t.jo(3)); }
        }

        public override uint ItsFilterBwIndex
        {
            get { return FilterBwIndex; }
            // Indexes past the end of the bandwidth table are rejected before the value is masked
            // and stored.
            set { if (value >= FilterBwKhzArray.Length) throw new IndexOutOfRangeException(); FilterBwIndex = (byte)((int)value & t.jo(46)); }
        }

        public override uint ItsFilterBwHz
        {
            get
            {
                return (uint)(FilterBwKhzArray[FilterBwIndex] * t.mw(46));
            }
            set
            {
                float lowestDifference, difference;
                int i;
                // Converts Hz into the table's units before the search below.
                value = (uint)(value / t.mw(46));

                #region FindClosestBandwidthValue
                lowestDifference = Math.Abs(this.FilterBwKhzArray[t.jo(41)] - (float)value);
                // Walks the table while remembering the previous entry's distance from the target.
                // The first time an entry lies farther away than the one before it, the previous
                // index is taken. Ties keep the walk going, and the search relies on the table's
                // order.
                for (i = t.jo(3); i < FilterBwKhzArray.Length; i += t.jo(3))
                {
                    difference = Math.Abs(this.FilterBwKhzArray[i] - (float)value);
                    if (lowestDifference < difference)
                    {
                        FilterBwIndex = (uint)(i - t.jo(3));
                        return;
                    }
                    lowestDifference = difference;
                }
                #endregion
                // Reached when no entry was farther than its predecessor, so the last entry is
                // used.
                FilterBwIndex = (uint)(FilterBwKhzArray.Length - t.jo(3));
            }
        }

        public override ulong ItsStartFreqHz
        {
            get
            {
                return (uint)((uint)(ht * (DeviceParameters.ItsReferenceHz / t.mw(72))) + t.jo(69));
            }
            set
            {
                float f;
                StartFreqHz = value;
                f = DeviceParameters.ItsReferenceHz / t.mw(72);
                // Inverse of the getter: removes the offset, divides by the reference-derived unit
                // and rounds. The getter can therefore differ slightly from the value that was
                // set.
                ht = (uint)Math.Round((double)((float)(StartFreqHz - (ulong)t.jo(69)) / f), t.jo(41));
                // Re-assigning the current stop frequency reruns its setter, which rebuilds the
                // raw point count against the new start.
                ItsStopFreqHz = ItsStopFreqHz;
            }
        }

        public override uint ItsStepSizeHz
        {
            get { return (uint)(DeviceParameters.ItsReferenceHz / t.mw(73) * (t.jo(50) + hs) * (t.jo(3) << (hr & t.jo(43)))); }
            set
            {
                float widthOverFreq;
                // Expresses the step as a multiple of the reference unit, with a lower bound, then
                // splits it into a mantissa and a power of two.
                int pow = Convert.ToInt32(Math.Round((double)(value / (DeviceParameters.ItsReferenceHz / t.mw(73)))));
                if (pow < t.jo(50))
                {
                    pow = t.jo(50);
                }
                int power = t.jo(41);
                int val = pow - t.jo(50);
                // Each pass divides by the next power of two until the mantissa fits its limit or
                // the power reaches its cap. Anything still too large is then clamped.
                while ((val > t.jo(53)) && (power < t.jo(4)))
                {
                    val = pow / (t.jo(3) << ((power += t.jo(3)) & t.jo(43))) - t.jo(50);
                }
                if (val > t.jo(53)) val = t.jo(53);
                hs = (byte)val;
                hr = (byte)power;

                // Changing the step size may require changing the number of points also.
                widthOverFreq = (float)StopFreqHz - (float)StartFreqHz;
                // Uses the stored StartFreqHz and StopFreqHz fields, not the properties, and
                // divides by the quantized step returned by the getter.
                PointsPerSweep = (ushort)Math.Round((double)(widthOverFreq / ItsStepSizeHz + t.mw(52)));
            }
        }

        public override ulong ItsStopFreqHz
        {
            get { return StartFreqHz + (uint)((PointsPerSweep - t.jo(3)) * (long)ItsStepSizeHz); }
            set
            {
                ushort points = DeviceParameters.ItsMaxPointsPerSweep;
                ushort lowestPoints = DeviceParameters.ItsMinPointsPerSweep;
                // A stop below the start gives a zero span instead of an unsigned wrap-around.
                ulong freqDifference = value > StartFreqHz ? value - StartFreqHz : 0;
                // A span too small to sweep sets a fixed raw count and leaves PointsPerSweep
                // unchanged.
                if (freqDifference <= (ulong)t.jo(41))
                {
                    SetRawPointsPerSweep((byte)t.jo(41));
                    return;
                }
                if (PointsPerSweep > points) // This pretty much only happens when the stopfreq is too low.
                {
                    // The step setter quantizes its input, so the point count is recounted from
                    // the actual step. For example, a 1,000,000 Hz span with a 200-point maximum
                    // asks for a 5000 Hz step, and the points then become the span divided by
                    // whatever step was stored, rounded down.
                    ItsStepSizeHz = (uint)freqDifference / points;
                    PointsPerSweep = (ushort)Math.Floor((double)((float)freqDifference / ItsStepSizeHz));
                }
                else if (PointsPerSweep < lowestPoints)
                {
                    PointsPerSweep = lowestPoints;
                }

                SetRawPointsPerSweep((byte)(PointsPerSweep - t.jo(3)));
            }
        }

        #endregion

        #region Constructors
        public DeviceConfigV2(PresetConfig pc)
        {
            ApplyPreset(pc);
        }
        #endregion

        internal override DeviceConfig hv()
        {
            // The static command is built first, from the fields as they are at this moment.
            WiSpyCommand cmd = __n5af0acca57065538ce20fc86(WiSpyCommandEnum.SetStaticConfig);

            ItsDefaultConfigCommand = cmd;
            ItsFeatureConfigCommand = ComposeWiSpyFeatureCommand();

            return this;
        }
        internal override WiSpyCommand __n5af0acca57065538ce20fc86(WiSpyCommandEnum wiSpyCommandEnum)
        {
            // The start frequency is rounded to whole kHz before it is split into bytes.
            uint start = (uint)Math.Round((double)ItsStartFreqKhz);

            g v = default(g);

            v.fw = (byte)t.jo(0);
            // ht, the start kHz and the step size are each split by shift and mask into
            // consecutive fields, with the unshifted part first.
            v.fx = (byte)(ht & t.jo(53));
            v.fy = (byte)((ht >> t.jo(8)) & t.jo(53));
            v.fz = (byte)((ht >> t.jo(48)) & t.jo(53));
            v.ga = hs;
            v.gb = hr;
            v.gc = (byte)ItsFilterBwIndex;
            v.gd = (byte)t.jo(41); // filterBwKHz
            v.ge = RawPointsPerSweep(); // pointsPerSweep
            v.gf = ItsDwellTime;
            v.gg = (byte)(start & t.jo(53));
            v.gh = (byte)((start >> t.jo(8)) & t.jo(53));
            v.gi = (byte)((start >> t.jo(48)) & t.jo(53));
            v.gj = (byte)((start >> t.jo(54)) & t.jo(53));
            v.gk = (byte)(ItsStepSizeHz & t.jo(53));
            v.gl = (byte)((ItsStepSizeHz >> t.jo(8)) & t.jo(53));
            v.gm = (byte)((ItsStepSizeHz >> t.jo(48)) & t.jo(53));

            return new WiSpyCommand(v.ToByteArray());
        }

        #region Private Methods

        private void ApplyPreset(PresetConfig pc)
        {
            // The raw start and stop are stored before the bandwidth and step setters run, because
            // the step setter reads them to recount points. The step is set before start and stop
            // so that the stop setter works with the final step.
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
        #endregion
    }
}
