/*
 * Byte-packed challenge reply from the device: three header bytes plus one reserved byte, four
 * bytes when marshalled.
 */
using System.Runtime.InteropServices;

namespace RalnoVan.WiPry.Models
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct CHALLENGE_DEV2IOS
    {
        public byte StartOfPacket;
        public byte PacketID;
        public byte Acknowledgement;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
        public byte[] ReservedForFutureUse;
    }
}
