/*
 * Maps a 68-byte device reply with no padding: eight single-byte fields, a 12-byte silicon ID, two
 * 16-byte spectrum blocks and a 16-byte challenge.
 */
using System.Runtime.InteropServices;

namespace RalnoVan.WiPry.Models {
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct DISCOVER_DEV2IOS {
		public byte StartOfPacket;
		public byte PacketID;
		public byte Product;
		public byte Version;
		public byte Candidate;
		public byte Error;
		public byte Tested;
		public byte ReservedForFutureUse;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
		public byte[] SiliconID;
        /// <summary>
        /// Each union marshals inline as one 16-byte SPECTRUM_DATA, with the odd block ahead of the
        /// even one in the byte stream.
        /// </summary>
        public SPECTRUM_DATA_UNION SpectrumDataUnionDataOdd;
        public SPECTRUM_DATA_UNION SpectrumDataUnionDataEven;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
		public byte[] Challenge;
	}
}
