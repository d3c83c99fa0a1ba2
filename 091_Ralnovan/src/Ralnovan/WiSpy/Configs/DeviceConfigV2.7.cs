/*
 * Translates between the device's packed sweep settings and hertz values for the DeviceConfig
 * overrides. Start frequency is stored in reference-clock units, step size as an 8-bit mantissa
 * plus a power-of-two exponent, and bandwidth as an index into FilterBwKhzArray. Setting
 * ItsStepSizeHz encodes the step and then recomputes PointsPerSweep from StartFreqHz and
 * StopFreqHz, so those two need to be set first. ItsStopFreqHz is then derived from start, point
 * count and the encoded step.
 */
using System;

namespace RalnoVan.WiSpy.Configs
{
  public class DeviceConfigV2 : DeviceConfig
  {
    const int SCAN_START_FREQ_OFFSET_HZ = 257000;
    byte StepSizeExpBase = 0;
    byte StepSizeMantissa = 0;
    uint ScanStartFreqKhz = 0;
    byte itsStepSizeMantissaBase = 0;

    byte StepSizeMantissaBase
    {
      get
      {
        return itsStepSizeMantissaBase;
      }
      set
      {
        itsStepSizeMantissaBase = value;
      }
    }

    public override ushort ItsPointsPerSweep
    {
      get
      {
        return (ushort)PointsPerSweep;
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
        // After the bounds check, the index is also masked to its low 4 bits before it is stored
        // as a byte.
        if (value >= FilterBwKhzArray.Length) throw new IndexOutOfRangeException();
        FilterBwIndex = (byte)(value & 0xF);
      }
    }

    public override uint ItsFilterBwHz
    {
      get
      {
        return (uint)(FilterBwKhzArray[FilterBwIndex] * ONE_THOUSAND);
      }
    }

    public override ulong ItsStartFreqHz
    {
      get
      {
        // Scales the register by ReferenceHz/65536 and then adds the fixed 257000 Hz offset.
        return (uint)((float)ScanStartFreqKhz * (DeviceParameters.ItsReferenceHz / 65536f)) + (uint)SCAN_START_FREQ_OFFSET_HZ; 
      }
    }

    public override uint ItsStepSizeHz
    {
      get
      {
        float REF_STEP = DeviceParameters.ItsReferenceHz / 262144f;
        // A mantissa of 0..255 gives 256..511 reference steps, which are multiplied by 1, 2, 4 or
        // 8 for exponents 0..3.
        uint itsStepSizeHz = (uint)(REF_STEP * (256 + StepSizeMantissa) * (1 << StepSizeExpBase));
        return itsStepSizeHz;
      }
      set
      { //clamp
        float REF_STEP = DeviceParameters.ItsReferenceHz / 262144f;
        // For example, 700 reference steps gives 700-256=444, which is over 255. The loop then
        // tries exponent 1: 700/2-256=94, so the mantissa is 94 and (256+94)*2=700.
        int CalcStepSizeHz = (int)Math.Round((float)value / REF_STEP);
        // Requests below 256 steps are raised to 256, the smallest encodable step.
        if (CalcStepSizeHz < 256) CalcStepSizeHz = 256;

        int stepSizeExp = 0;
        for (int desiredStepSizeBase = CalcStepSizeHz - 256; true; ++stepSizeExp)
        {
          const int MAX_REF_STEP_SIZE = 3;
          const int MAX_STEP_SIZE_MANTISSA = (1 << 8) - 1;
          if (desiredStepSizeBase <= MAX_STEP_SIZE_MANTISSA || stepSizeExp >= MAX_REF_STEP_SIZE)
          {

            // At exponent 3, any remaining excess is clamped to 255, so the largest step is 511*8
            // reference steps.
            if (desiredStepSizeBase > MAX_STEP_SIZE_MANTISSA) desiredStepSizeBase = MAX_STEP_SIZE_MANTISSA; //clamp to 8 bits
            StepSizeMantissa = (byte)desiredStepSizeBase;
            break;
          }
          desiredStepSizeBase = (CalcStepSizeHz / (1 << (stepSizeExp + 1))) - 256; //try again, less resolution, higher step size
        }
        StepSizeExpBase = (byte)stepSizeExp;

        float desiredFreqRangeHz = (float)StopFreqHz - (float)StartFreqHz;
        // Uses the re-read encoded step rather than the requested one, rounding range/step+1 to
        // the nearest point count.
        PointsPerSweep = (ushort)Math.Round((desiredFreqRangeHz) / ItsStepSizeHz + 1);

      }
    }

    public override ulong ItsStopFreqHz
    {
      get
      {
        return StartFreqHz + (uint)((PointsPerSweep - 1) * this.ItsStepSizeHz);
      }
    }

    public DeviceConfigV2(PresetConfig pc)
    {
      InitCommands(pc);
    }

    internal override DeviceConfig InitCommands()
    {
      ItsDefaultConfigCommand = ComposeWiSpyCommand(Enums.WiSpyCommandEnum.Config);
      ItsFeatureConfigCommand = ComposeWiSpyFeatureCommand();

      return this;
    }
    
  } // end class DeviceConfigV2
}
