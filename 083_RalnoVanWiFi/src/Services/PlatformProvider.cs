using System;

namespace RalnoVan.WiFi.Services
{
	/// <summary>
	/// The Windows flavours a scanner is chosen for.
	/// </summary>
	public enum PlatformEnum
	{
		WindowsXpHimr,
		WindowsVistaHimr,
		WindownsVistaWifiManager,
		WindowsNdis,
		WindowsMac
	}

	/// <summary>
	/// Tells which platform the program runs on. Windows XP (NT 5.x) gets the XP scanner; every
	/// later Windows, and any other system, the WLAN API scanner.
	/// </summary>
	public static class PlatformProvider
	{
		public static PlatformEnum CurrentPlatform
		{
			get { return GetPlatform(Environment.OSVersion); }
		}

		public static PlatformEnum GetPlatform(OperatingSystem system)
		{
			if (system.Platform == PlatformID.Win32NT && system.Version.Major < 6)
			{
				return PlatformEnum.WindowsXpHimr;
			}
			return PlatformEnum.WindownsVistaWifiManager;
		}
	}
}
