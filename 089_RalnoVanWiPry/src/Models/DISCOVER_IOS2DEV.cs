/*
 * Three-byte host-to-device packet of start byte, length and command, with no padding.
 */
using System.Runtime.InteropServices;

namespace RalnoVan.WiPry.Models {
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct DISCOVER_IOS2DEV {
		public byte StartOfPacket;
		public byte Length;
		public byte Command;
	}
}
