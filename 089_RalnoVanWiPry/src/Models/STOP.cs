/*
 * Eight-byte layout: a type byte, three spare bytes, then a four-byte PayloadLength at offset 4.
 */
using System.Runtime.InteropServices;

namespace RalnoVan.WiPry.Models {
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct STOP {
		public byte DataType;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		public byte[] ReservedForFutureUse;
		public uint PayloadLength;
	}
}
