using System.Runtime.InteropServices;

namespace RalnoVan.WiSpy.Models
{
    /// <summary>Sweep settings sent after the command bytes to a generation 4 to 6 device.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SweepConfigPayload
    {
        public uint StartFreqKhz;
        public uint StepSizeHz;
        public uint FilterBwHz;
        public ushort PointsPerSweep;
        public byte DwellTime;
        public byte DitherSteps;
        public byte Flags;
    }
}
