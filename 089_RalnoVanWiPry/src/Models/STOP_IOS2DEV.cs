/*
 * Four-byte host-to-device packet: start byte, length, command and one spare byte, unpadded.
 */
using System.Runtime.InteropServices;

namespace RalnoVan.WiPry.Models {
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct STOP_IOS2DEV {
		public byte StartOfPacket;
		public byte Length;
		public byte Command;
		public byte ReservedForFutureUse;
	}
}
