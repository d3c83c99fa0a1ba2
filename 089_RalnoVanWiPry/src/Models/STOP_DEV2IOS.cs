/*
 * Four-byte device reply; ReservedForFutureUse needs exactly two elements before the struct is
 * written to native memory.
 */
using System.Runtime.InteropServices;

namespace RalnoVan.WiPry.Models {
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct STOP_DEV2IOS {
		public byte StartOfPacket;
		public byte PacketID;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
		public byte[] ReservedForFutureUse;
	}
}
