/*
 * Holds three bytes at fixed offsets 0, 1 and 2 inside a struct sized to four bytes.
 */
using System.Runtime.InteropServices;

namespace RalnoVan.WiSpy.Models
{
    [StructLayout(LayoutKind.Explicit, Size = 4)]
    public struct WiSpyBaseCommand
    {
        [FieldOffset(0)] internal byte Byte0;
        [FieldOffset(1)] internal byte Byte1;
        [FieldOffset(2)] internal byte Byte2;
    }
}
