/*
 * Three-byte device reply: the shared start and packet ID bytes, then one acknowledgement byte.
 */
using System.Runtime.InteropServices;

namespace RalnoVan.WiPry.Models {
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SETTINGS_DEV2IOS {
        public byte StartOfPacket;
        public byte PacketID;
        public byte Acknowledgement;
    }
}
