/*
 * Two-byte prefix that begins every device-to-host struct here, so PacketID can be read before
 * choosing the full layout.
 */
using System.Runtime.InteropServices;

namespace RalnoVan.WiPry.Models {
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct HEADER_DEV2IOS {
		public byte StartOfPacket;
		public byte PacketID;
	}
}
