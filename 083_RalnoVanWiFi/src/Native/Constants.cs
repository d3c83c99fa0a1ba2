using System.Text;

namespace RalnoVan.WiFi.Native
{
	/// <summary>
	/// Figures for readings of the native WLAN interfaces.
	/// </summary>
	public static class Constants
	{
		/// <summary>
		/// Link quality q (0 to 100) is q * DBM_MAX - DBM_OFFSET dBm: 0 is -100 dBm, 100 is -50 dBm.
		/// </summary>
		public const double DBM_MAX = 0.5;
		public const int DBM_OFFSET = 100;

		/// <summary>
		/// Rates at or below this (Mbps) are adapter errors, not rates.
		/// </summary>
		public const double INDECATOR_OF_SYSTEM_ERROR = 0;

		/// <summary>
		/// SSID bytes are read as UTF-8.
		/// </summary>
		public static Encoding GetEncoding()
		{
			return Encoding.UTF8;
		}
	}
}
