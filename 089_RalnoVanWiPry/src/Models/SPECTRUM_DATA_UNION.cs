/*
 * Wraps one SPECTRUM_DATA inline as 16 bytes; SizeConst 1 equals SPECTRUM_DATA_COUNT.
 */
using System.Runtime.InteropServices;

namespace RalnoVan.WiPry.Models {
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SPECTRUM_DATA_UNION {
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 1)]
		public SPECTRUM_DATA[] SpectrumData;
	}
}
