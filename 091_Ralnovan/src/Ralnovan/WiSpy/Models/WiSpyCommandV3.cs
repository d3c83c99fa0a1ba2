using System.Runtime.InteropServices;

namespace RalnoVan.WiSpy.Models
{
    /// <summary>Sweep settings sent after the command bytes to a generation 3 device.</summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct WiSpyCommandV3
    {
        public uint ItsStartFreq;
        public uint ItsStepSize;
        public uint ItsFilterBw;
        public ushort ItsPointsPerSweep;
        public byte ItsDwellTime;
    }
}
