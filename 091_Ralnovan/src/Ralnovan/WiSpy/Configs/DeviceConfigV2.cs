/*
 * Turns a preset's start, stop, step and filter bandwidth into packed fields and then into a
 * configuration command. The start is kept in hu as a count of reference/64 Hz steps above
 * 38,400,000 Hz. The step is kept as a mantissa in ht and a power-of-two exponent in hs, in
 * reference/8192 Hz units. The setters feed each other: setting the start re-runs the stop setter,
 * and setting the step recomputes PointsPerSweep from the raw StartFreqHz and StopFreqHz fields.
 */
using System;
using RalnoVan.WiSpy.Extensions;
using RalnoVan.WiSpy.Models;

namespace RalnoVan.WiSpy.Configs
{
    public class DeviceConfigV2 : DeviceConfig
    {
        private byte GetLastPointIndex()
        {
            return hv;
        }

        private void SetLastPointIndex(byte i)
        {
            hv = i;
        }

        /// <summary>
        /// Only the last point index is stored, as a byte, so the count is that index plus one and
        /// ranges from 1 to 256.
        /// </summary>
        public override ushort ItsPointsPerSweep => (ushort)(GetLastPointIndex() + 1);

        public override UInt32 ItsFilterBwIndex
        {
            get { return FilterBwIndex; }
            set
            {
                if (value >= FilterBwKhzArray.Length)
                    throw new IndexOutOfRangeException();

                FilterBwIndex = (byte)((uint)value & 31);
            }
        }

        public override UInt32 ItsFilterBwHz
        {
            get { return (UInt32)(FilterBwKhzArray[FilterBwIndex] * 1000f); }
            set
            {
                // Converts the target to kHz, then walks the table while each entry's distance to
                // it shrinks or stays equal. It picks the entry just before the distance first
                // grows, or the last entry if it never grows.
                value = (uint)(value / 1000f);
                float f1 = Math.Abs(FilterBwKhzArray[0] - value);
                for (int i = 1; i < FilterBwKhzArray.Length; i++)
                {
                    float tmpBw = Math.Abs(FilterBwKhzArray[i] - value);
                    if (f1 < tmpBw)
                    {
                        FilterBwIndex = (uint)(i - 1);
                        return;
                    }

                    f1 = tmpBw;
                }

                FilterBwIndex = (uint)(FilterBwKhzArray.Length - 1);
            }
        }

        public override ulong ItsStartFreqHz
        {
            get { return (uint)(hu * (DeviceParameters.ItsReferenceHz / 64f)) + 38400000; }
            set
            {
                StartFreqHz = value;
                float hzPerStep = DeviceParameters.ItsReferenceHz / 64f;
                hu = (uint)Math.Round((StartFreqHz - 38400000) / hzPerStep);
                // Assigning the stop to itself re-runs its setter, so the point count is clamped
                // again and the stored last index is refreshed against the new start.
                ItsStopFreqHz = ItsStopFreqHz;
            }
        }

        public override uint ItsStepSizeHz
        {
            get
            {
                return
                    (uint)
                    (((DeviceParameters.ItsReferenceHz / 8192f)) * (50 + ht) *
                     ((1) << (hs & 15)));
            }
            set
            {
                // Example: 1000 units gives mantissa 950, then 450 at exponent 1, then 200 at
                // exponent 2. That stores ht = 200 and hs = 2, and the getter returns (50 + 200) ×
                // 4 = 1000 units.
                var myLong = (Int32)Math.Round(value / (DeviceParameters.ItsReferenceHz / 8192f));
                if (myLong < 50)
                    myLong = 50;

                int exponent = 0;
                int mantissa = myLong - 50;
                while ((mantissa > 255) && exponent < 14)
                {
                    mantissa = myLong / ((1) << (++exponent & 15)) - 50;
                }

                if ((mantissa > 255))
                    mantissa = 255;

                ht = (byte)mantissa;
                hs = (byte)exponent;

                float span = (float)StopFreqHz - (float)StartFreqHz;
                PointsPerSweep = (ushort)Math.Round(span / ItsStepSizeHz + 1f);
            }
        }

        public override UInt64 ItsStopFreqHz
        {
            get { return StartFreqHz + (uint)((PointsPerSweep - 1) * (long)ItsStepSizeHz); }
            set
            {
                var maxPointsPerSweep = DeviceParameters.ItsMaxPointsPerSweep;
                var minPointsPerSweep = DeviceParameters.ItsMinPointsPerSweep;

                // A stop at or below the start gives zero bandwidth and a stored last index of 0,
                // which means one point.
                UInt64 bandwidth = value > StartFreqHz ? value - StartFreqHz : 0;
                if (bandwidth > 0)
                {
                    // With too many points, the step is widened to spread the bandwidth over the
                    // maximum count. The count is then rederived from the new step and capped at
                    // the maximum.
                    if (PointsPerSweep > maxPointsPerSweep)
                    {
                        ItsStepSizeHz = (uint)bandwidth / maxPointsPerSweep;
                        PointsPerSweep = (ushort)Math.Min(maxPointsPerSweep, Math.Floor(bandwidth / (float)ItsStepSizeHz));
                    }
                    else
                        if (PointsPerSweep < minPointsPerSweep)
                        PointsPerSweep = minPointsPerSweep;

                    SetLastPointIndex((byte)(PointsPerSweep - 1));
                }
                else
                    SetLastPointIndex(0);
            }
        }

        public DeviceConfigV2(PresetConfig pc)
        {
            ApplyPreset(pc);
        }

        internal override DeviceConfig hw()
        {
            // Builds and stores the update command first, then the feature command, and returns
            // this instance.
            var i = __n5af0acca57065538ce20fc86(Enums.WiSpyCommandEnum.CommandUpdateConfig);
            ItsDefaultConfigCommand = i;
            ItsFeatureConfigCommand = ComposeWiSpyFeatureCommand();
            return this;
        }

        internal override WiSpyCommand __n5af0acca57065538ce20fc86(Enums.WiSpyCommandEnum i)
        {
            // Multi-byte values are written lowest byte first: three bytes of hu, four bytes of
            // the start in kHz, and only the low three bytes of the step size in Hz.
            UInt32 startKhz = (uint)Math.Round(ItsStartFreqKhz);
            g gui = new g();
            gui.fx = (byte)(176 & 0xFF);
            gui.fy = (byte)((int)hu & 0xFF);
            gui.fz = (byte)((int)(hu >> 8) & 0xFF);
            gui.ga = (byte)((int)(hu >> 16) & 0xFF);
            gui.gb = ht;
            gui.gc = hs;
            gui.gd = (byte)ItsFilterBwIndex;
            gui.ge = 0;
            gui.gf = GetLastPointIndex();
            gui.gg = ItsDwellTime;
            gui.gh = (byte)((int)startKhz & 0xFF);
            gui.gi = (byte)((int)(startKhz >> 8) & 0xFF);
            gui.gj = (byte)((int)(startKhz >> 16) & 0xFF);
            gui.gk = (byte)((int)(startKhz >> 24) & 0xFF);
            gui.gl = (byte)((int)ItsStepSizeHz & 0xFF);
            gui.gm = (byte)((int)(ItsStepSizeHz >> 8) & 0xFF);
            gui.gn = (byte)((int)(ItsStepSizeHz >> 16) & 0xFF);
            return new WiSpyCommand(((object)gui).ToByteArray());
        }

        private void ApplyPreset(PresetConfig i)
        {
            // The raw start and stop come first because the step setter derives PointsPerSweep
            // from them. The start setter runs after the step so its chained stop update sees the
            // final step.
            StartFreqHz = i.ItsStartFrequencyHz;
            StopFreqHz = i.ItsStopFrequencyHz;
            ItsDeviceIdentifier = i.ItsDeviceIdentifier;
            ItsFilterBwHz = (uint)i.ItsBandwidthHz;
            ItsStepSizeHz = (uint)i.ItsStepSizeHz;
            ItsStartFreqHz = (uint)i.ItsStartFrequencyHz;
            ItsStopFreqHz = (uint)i.ItsStopFrequencyHz;
            ItsDwellTime = i.ItsDwellTime10XUs;
            ItsName = i.ItsName;
            ItsSquelchFlag = i.ItsSquelchFlag;
        }
    }
}
