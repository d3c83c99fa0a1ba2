namespace RalnoVan.Wifi
{
	/// <summary>
	/// The texts of the classic scanner, its collector and monitor, and the vendor list's format.
	/// </summary>
	internal static class Resources
	{
		/// <summary>
		/// Stands for a hidden network's empty SSID while BSS entries are paired with networks.
		/// </summary>
		internal const string DefaultSsid = "(hidden network)";
		internal const string WiFiScannerAlreadyStarted = "The Wi-Fi scanner is already started.";
		internal const string ScanThreadAlreadyStarted = "The scan thread is already started.";
		internal const string ErrorScanningBssids = "Error scanning BSSIDs.";
		internal const string Win32ExceptionWarning = "The Wi-Fi interface refused the scan.";
		internal const string GenericErrorFetchingEntries = "Error fetching the network entries.";
		internal const string UserNetworkPermissionError = "Wi-Fi networks cannot be read: {0}";
		internal const string NetworkPermissionError = "Wi-Fi permission error";
		internal const string WifiDllMissingError = "The Wi-Fi library of this system is missing; Wi-Fi networks cannot be read.";

		/// <summary>
		/// The vendor list: one line per prefix, its first three octets in lower-case hex without
		/// zero padding ("0:1a:2b"), the keyword, then the vendor's name.
		/// </summary>
		internal const string ResourcesOuiTxt = "RalnoVan.Wifi.oui.txt";
		internal const string HexKeyword = "(hex)";
		internal const string HexRegexIdentifier = "oui";
		internal const string HexRegex = @"^\s*(?<oui>[0-9a-f]{1,2}:[0-9a-f]{1,2}:[0-9a-f]{1,2})\s+\(hex\)";
	}
}
