/*
 * Fixes a 20-byte host-to-device packet with no padding: three header bytes, one spare byte, then
 * a 16-byte response.
 */
using System.Runtime.InteropServices;

namespace RalnoVan.WiPry.Models {
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct CHALLENGE_IOS2DEV {
		public byte StartOfPacket;
		public byte Length;
		public byte Command;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
		public byte[] ReservedForFutureUse;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
		public byte[] Response;
	}
}
