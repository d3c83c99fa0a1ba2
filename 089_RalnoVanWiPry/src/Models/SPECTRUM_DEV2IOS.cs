/*
 * Four-byte device spectrum header: the shared start and packet ID bytes, then band and dither
 * index.
 */
using System.Runtime.InteropServices;

namespace RalnoVan.WiPry.Models {
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SPECTRUM_DEV2IOS {
		public byte StartOfPacket;
		public byte PacketID;
        public byte Band;
        public byte DitherIndex;
    }
}
