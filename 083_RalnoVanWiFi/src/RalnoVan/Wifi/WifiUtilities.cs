using System.Collections.Generic;
using ManagedWifi.Wlan;
using RalnoVan.WiFi.Converters;
using RalnoVan.WiFi.Windows.Converters;
using RalnoVan.WiFi.Windows.NativeWiFi;

namespace RalnoVan.Wifi
{
	/// <summary>
	/// The conversions the classic collectors and the incoming collection make, on the Wi-Fi
	/// model's converters and the model's utilities.
	/// </summary>
	public static class WifiUtilities
	{
		public static void ConvertToMbs(ushort[] rates, List<double> rateList, bool isTypeN)
		{
			RawRateConverter.ConvertToMbs(rates, rateList, isTypeN);
		}

		public static int ComputeRssi(uint linkQuality)
		{
			return RssiConverter.ComputeRssi(linkQuality);
		}

		/// <summary>
		/// The channel of a centre frequency in kHz.
		/// </summary>
		public static uint ConvertToChannel(uint frequencyKhz)
		{
			return ChannelConverter.ConvertToChannel(frequencyKhz);
		}

		/// <summary>
		/// The privacy text SecurityConverters makes of the native algorithms, read by their WLAN
		/// API names: RSNA_PSK with CCMP is "WPA2:CCMP", an open network "None".
		/// </summary>
		public static string CreatePrivacyString(Dot11AuthAlgorithm authentication, Dot11CipherAlgorithm cipher)
		{
			return SecurityConverters.CreatePrivacyString(
				("WLAN_AUTH_ALGO_" + authentication.ToString().ToUpperInvariant()).ToWlanAuthentication(),
				("WLAN_CIPHER_ALGO_" + cipher.ToString().ToUpperInvariant()).ToWlanEncryption());
		}

		/// <summary>
		/// The BSS type's text, as the Windows converter gives it for the same native value.
		/// </summary>
		public static string ConvertToString(Dot11BssType bssType)
		{
			return WlanConverter.ConvertToString((Wlan.Dot11BssType)bssType);
		}

		public static bool IsXp()
		{
			return RalnoVan.Model.Utilities.IsXp();
		}

		public static byte[] StringToByteArray(string hex)
		{
			return RalnoVan.Model.Utilities.StringToByteArray(hex);
		}
	}
}
