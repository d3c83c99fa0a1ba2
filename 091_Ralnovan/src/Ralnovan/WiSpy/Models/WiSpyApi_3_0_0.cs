/*
 * Defines raw layouts for device data: a byte-array feature command and a sweep report mapped to
 * fixed byte offsets.
 */
using System.Runtime.InteropServices;

namespace RalnoVan.WiSpy.Models
{
    public struct WiSpyFeatureCommand
    {
        public byte[] bytes;
    }

    [StructLayout(LayoutKind.Explicit, Size = 64)]
    public unsafe partial struct WiSpySweepReport
    {
        [FieldOffset(0)]
        public byte ReportId;
        [FieldOffset(1)]
        public ushort CurrentPoint;
        [FieldOffset(3)]
        public byte CurrentDither;
        [FieldOffset(4)]
        public byte CurrentTag;
        /// <summary>
        /// 59 bytes from offset 5 end exactly at the 64-byte size.
        /// </summary>
        [FieldOffset(5)]
        public fixed byte SweepBuffer[59];
    }

}
