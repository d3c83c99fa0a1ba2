namespace RalnoVan.Local.Wifi.Interface
{
	/// <summary>
	/// The player's names for scanning control: Start begins scanning, Pause stops it.
	/// </summary>
	public static class WifiDeviceManagerExtensions
	{
		public static void Start(this IWifiDeviceManager wifiDeviceManager) => wifiDeviceManager.StartScan();

		public static void Pause(this IWifiDeviceManager wifiDeviceManager) => wifiDeviceManager.StopScan();
	}
}
