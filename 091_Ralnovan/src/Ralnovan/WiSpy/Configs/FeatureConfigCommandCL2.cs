using System.Runtime.InteropServices;

namespace RalnoVan.WiSpy.Configs
{
    /// <summary>Sweep settings of a generation 2 device, one byte each, in the order they are sent.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct FeatureConfigCommandCL2
    {
        public byte ItsReserved0;
        public byte ItsHwStartFreq0;
        public byte ItsHwStartFreq1;
        public byte ItsHwStartFreq2;
        public byte ItsStepMultiplier;
        public byte ItsStepShift;
        public byte ItsFilterBwIndex;
        public byte ItsReserved1;
        public byte ItsPointsPerSweep;
        public byte ItsDwellTime;
        public byte ItsStartFreqKhz0;
        public byte ItsStartFreqKhz1;
        public byte ItsStartFreqKhz2;
        public byte ItsStartFreqKhz3;
        public byte ItsStepSizeHz0;
        public byte ItsStepSizeHz1;
        public byte ItsStepSizeHz2;
    }
}
