using System.Runtime.InteropServices;

namespace RalnoVan.WiSpy.Models
{
    /// <summary>
    /// Sweep settings sent after the command bytes by the automatic config. The limits are not part
    /// of this code base: the sample counts are the largest point count a sweep buffer holds
    /// (the 256 steps of the
    /// capabilities classes), the total bandwidth is unbounded.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SpectralBasicConfig
    {
        public const int MAX_SAMPLES_NEW = 256;
        public const int MAX_SAMPLES_TWO_OBJECT = 256;
        public const int MAX_RBW_KHZ_TOTAL = int.MaxValue;

        public uint itsStartFhz;
        public uint itsStepSizeFhz;
        public uint itsRBW_khz;
        public ushort itsPointPerSweep;
        public byte itsDwellTime;
        public byte itsDitherSteps;
        public byte itsDummeryBytes;
    }
}
