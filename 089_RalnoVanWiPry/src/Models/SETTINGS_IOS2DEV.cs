/*
 * Builds a 400-byte host-to-device settings packet. It has a four-byte header, an inline array of
 * 16 PAGE records of 24 bytes each, then the sweep fields. Because Pack = 1, the ushort and uint
 * fields sit at unaligned offsets and marshal in the host's byte order.
 */
using System.Runtime.InteropServices;

namespace RalnoVan.WiPry.Models {
	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct PAGE {
		public ushort PageNumPoints;
		public byte FilterEnable6E;
		public byte RadioFreq0;
		public byte RadioFreq1;
		public byte RadioFreq2;
		public byte RadioMdmcfg0;
		public byte RadioMdmcfg1;
		public byte RadioMdmcfg2;
		public byte RadioMdmcfg3;
		public byte RadioMdmcfg4;
		public byte RadioFsctrl0;
		public byte RadioFsctrl1;
		public byte DitherEnable;
		public byte LocalOscillatorPower;
		public byte LocalOscillatorRdiv;
		public uint LocalOscillatorMHz;
		public uint LocalOscillatorHz;
	};

	[StructLayout(LayoutKind.Sequential, Pack = 1)]
	public struct SETTINGS_IOS2DEV {
		public byte StartOfPacket;
		public byte Length;
		public byte Command;
		public byte Echo;
		/// <summary>
		/// Page must hold exactly 16 elements before being written to native memory, or Marshal
		/// throws because the embedded array length differs from SizeConst.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
		public PAGE[] Page;
		/// <summary>
		/// The sweep fields start at byte 388, which is 4 + 16 × 24.
		/// </summary>
		public ushort RadioNumPoints;
		public ushort Delay;
		public ushort Start;
		public ushort Width;
		public byte Zoom;
		public byte Band;
		public byte RadioNumPages;
		public byte Key;
	}
}
