/*
 * Defines a 16-byte block: three floats at offsets 0, 4 and 8, a byte at offset 12, and three
 * spare bytes.
 */
using System.Runtime.InteropServices;

namespace RalnoVan.WiPry.Models {
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SPECTRUM_DATA {
		public float LinearCurveFitSlope;
		public float LinearCurveFitOffset;
		public float SpectrumAttenuation;
		public byte Minimum;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public byte[] ReservedFutureUse;
	}
}
