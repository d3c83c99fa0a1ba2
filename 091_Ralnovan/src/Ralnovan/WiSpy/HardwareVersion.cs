using Ralnovan.WiSpy;

namespace Ralnovan.WiSpy
{
	#region Hardware Versions


	/// <summary>
	/// This enumeration defines the supported hardware versions
	/// </summary>
	public enum HardwareVersion : ushort
	{
		/// <summary>
		/// No hardware version
		/// </summary>
		NONE = 0,
		/// <summary>
		/// WiSpy hardware version 1
		/// </summary>
		WiSpyV1 = 1,
		/// <summary>
		/// Spectrum analyzer hardware version 1
		/// </summary>
		WiSpy24x = 2,
		/// <summary>
		/// WiSpy daughterboard version 1
		/// </summary>
		WiSpyDBx = 3,
		/// <summary>
		/// 900Mhz Spectrum analyzer
		/// </summary>
		WiSpy900x = 4,

		/// <summary>
		/// Wi-Spy 2.4i v2
		/// </summary>
		WiSpy24i = 5,

		/// <summary>
		/// Wi-Spy 433x
		/// </summary>
		WiSpy433x = 6,

		// The names the network sweep settings give the models whose capabilities they take: the
		// 2.4 GHz (24x), the dual band (DBx) and the 900 MHz (900x) analyzer
		E24V2 = WiSpy24x,
		E50V3 = WiSpyDBx,
		E09V3 = WiSpy900x,
	}
	#endregion
}
