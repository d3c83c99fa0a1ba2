/*
 * Holds a sweep configuration for one family of WiSpy devices and turns it into device commands.
 * The constructor copies a preset through the property setters. Each setter snaps its value onto
 * something the device can represent: the start frequency to a multiple of the reference step, the
 * step size to a mantissa-and-shift form, the filter bandwidth to the nearest table entry, and the
 * point count to the device limits and the dither. SelectBand writes the band index into the
 * shared DeviceParameters, so limits read by later setters depend on calls made before them.
 */
using RalnoVan.WiSpy.Enums;
using RalnoVan.WiSpy.Extensions;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;
using System;

namespace RalnoVan.WiSpy.Configs
{
    public class DeviceConfigV456 : DeviceConfig
    {
        public override byte ItsDitherSteps
        {
            get { return this.DitherSteps; }
            set {
                // A dither of zero is raised to one, which also keeps the modulo below from
                // dividing by zero.
                if (value < 1)
                    value = (byte) 1;
                this.DitherSteps = value;
                // When the point count is not a multiple of the dither, it is rounded up to the
                // next multiple and the stop frequency is extended to match. For example, 100
                // points with dither 3 gives 102 points and stop = start + 101*step. The stop
                // frequency follows from the point count, so the step is kept. Past the device's
                // maximum the count is rounded down instead.
                if (this.PointsPerSweep % value != 0)
                {
                    int roundedPoints = (this.PointsPerSweep / value + 1) * value;
                    if (roundedPoints > (int) this.DeviceParameters.ItsMaxPointsPerSweep)
                        roundedPoints -= value;
                    this.PointsPerSweep = (ushort) roundedPoints;
                }
            }
        }

        public override uint ItsFilterBwHz
        {
            get
            {
                // Reads the table entry at the current index rather than the stored FilterBwHz, so
                // both setters must keep the index right.
                return (uint)(this.FilterBwKhzArray[(int)this.FilterBwIndex] * 1000f);
            }
            set
            {
                float requestedKhz = (float)value / 1000f;
                float previousDistance = Math.Abs(this.FilterBwKhzArray[0] - requestedKhz);
                int index = 1;
                // Walks the table until the distance to the request starts growing and takes the
                // entry before that, which is the nearest one when the table is sorted; equal
                // distances move on to the later entry.
                for (; index < this.FilterBwKhzArray.Length; index += 1)
                {
                    float distance = Math.Abs(this.FilterBwKhzArray[index] - requestedKhz);
                    if (previousDistance < distance)
                    {
                        this.FilterBwIndex = (uint)(index - 1);
                        this.FilterBwHz = (uint)Math.Round((double)(this.FilterBwKhzArray[(int)this.FilterBwIndex] * 1000f));
                        return;
                    }
                    previousDistance = distance;
                }
                // No distance grew, so the last entry is taken.
                this.FilterBwIndex = (uint)(this.FilterBwKhzArray.Length - 1);
                this.FilterBwHz = (uint)Math.Round((double)(this.FilterBwKhzArray[(int)this.FilterBwIndex] * 1000f));
            }
        }

        public override uint ItsFilterBwIndex
        {
            get { return this.FilterBwIndex; }
            set
            {
                // Indices past the table end throw instead of being clamped.
                if ((long)value >= (long)this.FilterBwKhzArray.Length)
                    throw new IndexOutOfRangeException();
                this.FilterBwIndex = value;
                this.FilterBwHz = (uint)Math.Round((double)(this.FilterBwKhzArray[(int)value] * 1000f));
            }
        }

        public override ushort ItsPointsPerSweep
        {
            get { return this.PointsPerSweep; }
        }

        public override ulong ItsStartFreqHz
        {
            get { return this.StartFreqHz; }
            set
            {
                float snappedHz = this.SnapToReferenceStep((float)value);
                this.StartFreqHz = (ulong)Math.Round((double)snappedHz);
            }
        }

        public override uint ItsStepSizeHz
        {
            get { return this.StepSizeHz; }
            set
            {
                // The step is capped at a thousandth of the currently selected band's span.
                uint maxStepHz = (uint)((this.DeviceParameters.ItsFrequencyMaxHz - this.DeviceParameters.ItsFrequencyMinHz) / 1000f);
                if (value > maxStepHz)
                    value = maxStepHz;
                // The step is counted in quanta of the reference divided by 8192, with at least
                // 256 quanta.
                int quanta = (int)Math.Round((double)((float)value / (this.DeviceParameters.ItsReferenceHz / 8192f)));
                if (quanta < 256)
                    quanta = 256;
                int shift = 0;
                int mantissa = quanta - 256;
                // Halves the quanta until the remainder above 256 fits in a byte, counting the
                // halvings in shift; integer division drops the low bits.
                while (mantissa > 255)
                {
                    mantissa = quanta / (1 << (++shift & 63)) - 256;
                }
                int extraFactor = 1;
                // Powers of two above 8 are carried in extraFactor rather than in the shift.
                for (; shift > 3; shift -= 1)
                {
                    if (extraFactor < 57668)
                        extraFactor <<= 1;
                }
                // For example, 1001 quanta gives 744 over 256, then 1001/2 = 500, mantissa 244,
                // shift 1, so the stored step is 1000 quanta.
                this.StepSizeHz = (uint)Math.Round((double)(this.DeviceParameters.ItsReferenceHz / 8192f * (float)(256 + mantissa) * (float)(1 << (shift & 63)) * (float)extraFactor));
            }
        }

        public override ulong ItsStopFreqHz
        {
            get
            {
                // Stop is derived from start, point count and step rather than stored.
                return this.StartFreqHz + (ulong)((int)this.PointsPerSweep - 1) * (ulong)this.StepSizeHz;
            }
            set
            {
                float spanHz = (float)((double)value - (double)this.StartFreqHz);
                if ((double)spanHz > 0.0)
                {
                    // The setter above re-quantizes this step, and the count below is computed
                    // from the value read back.
                    this.ItsStepSizeHz = (uint)(spanHz / (float)this.DeviceParameters.ItsMaxPointsPerSweep);
                    ushort pointCount = (ushort)Math.Floor((double)(spanHz / (float)this.ItsStepSizeHz));
                    // Quantization can shrink the step, so the count may exceed the maximum and is
                    // clamped to the device range.
                    if ((int)pointCount > (int)this.DeviceParameters.ItsMaxPointsPerSweep)
                        pointCount = this.DeviceParameters.ItsMaxPointsPerSweep;
                    if ((int)pointCount < (int)this.DeviceParameters.ItsMinPointsPerSweep)
                        pointCount = this.DeviceParameters.ItsMinPointsPerSweep;
                    this.PointsPerSweep = pointCount;
                }
                else
                {
                    // A stop at or below start leaves the step alone and uses the minimum point
                    // count.
                    this.PointsPerSweep = this.DeviceParameters.ItsMinPointsPerSweep;
                }
            }
        }

        public DeviceConfigV456(PresetConfig pc)
        {
            this.ApplyPreset(pc);
        }

        internal override DeviceConfig FactoryPopulateDefaultConfigValues()
        {
            // Builds the commands from the current values, so it should run after the
            // configuration is settled.
            this.ItsDefaultConfigCommand = this.ComposeWiSpyCommand(WiSpyCommandEnum.Config);
            this.ItsDefaultStartSweepCommand = this.ComposeWiSpyCommand(WiSpyCommandEnum.StartSweep);
            this.ItsFeatureConfigCommand = this.ComposeWiSpyFeatureCommand();
            return this;
        }

        internal override WiSpyCommand ComposeWiSpyCommand(WiSpyCommandEnum command)
        {
            SweepConfigPayload payload = new SweepConfigPayload();
            payload.StartFreqKhz = (uint)this.ItsStartFreqKhz;
            payload.StepSizeHz = this.ItsStepSizeHz;
            payload.FilterBwHz = this.ItsFilterBwHz;
            payload.PointsPerSweep = this.ItsPointsPerSweep;
            payload.DwellTime = this.ItsDwellTime;
            payload.DitherSteps = this.ItsDitherSteps;
            payload.Flags = (byte) 1;
            byte[] byteArray = payload.ToByteArray();
            // Each command carries the base command for the given kind plus the serialized
            // payload.
            return new WiSpyCommand(this.ComposeBaseCommand(command), byteArray);
        }

        private void ApplyPreset(PresetConfig preset)
        {
            this.ItsDeviceIdentifier = preset.ItsDeviceIdentifier;
            // Selecting the band first makes the step cap and reference used by the following
            // setters refer to the preset's band.
            this.SelectBand(preset.ItsStartFrequencyHz);
            this.ItsFilterBwHz = (uint) preset.ItsBandwidthHz;
            this.ItsStepSizeHz = (uint) preset.ItsStepSizeHz;
            this.ItsStartFreqHz = (ulong) preset.ItsStartFrequencyHz;
            // Start is set before stop because the stop setter computes the span from StartFreqHz;
            // it also replaces the step set above.
            this.ItsStopFreqHz = (ulong) preset.ItsStopFrequencyHz;
            this.ItsDwellTime = preset.ItsDwellTime10XUs;
            this.ItsName = preset.ItsName;
            // Dither goes after stop so its rounding applies to the final point count.
            this.ItsDitherSteps = preset.ItsDitherSteps;
            this.ItsConfigTag = preset.ItsConfigTag;
            this.ItsSquelchFlag = preset.ItsSquelchFlag;
        }

        private float SnapToReferenceStep(float frequencyHz)
        {
            // The band is chosen before the reference is read.
            this.SelectBand(frequencyHz);
            float quanta = (float)Math.Round((double)(frequencyHz / (this.DeviceParameters.ItsReferenceHz / 8192f)), 0);
            return (float)Math.Round((double)(this.DeviceParameters.ItsReferenceHz / 8192f * quanta), 0);
        }

        private void SelectBand(float frequencyHz)
        {
            int index = 0;
            while (index < this.DeviceParameters.ItsNumberOfBands)
            {
                // The band index is written before each check so the min and max read next belong
                // to that band.
                this.DeviceParameters.ItsBandIndex = index;
                // Frequencies below the first band stay on band zero; if no band matches, the last
                // band tried remains selected.
                if (index == 0 && frequencyHz < this.DeviceParameters.ItsFrequencyMinHz)
                    return;
                if (frequencyHz >= this.DeviceParameters.ItsFrequencyMinHz && frequencyHz <= this.DeviceParameters.ItsFrequencyMaxHz)
                    return;
                index += 1;
            }
        }
    }
}
