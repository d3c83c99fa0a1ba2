using RalnoVan.WiFi.Converters;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.WiFi.Extensions
{
	/// <summary>
	/// Centre frequencies as adapters report them, in kHz.
	/// </summary>
	public static class FrequencyExtensions
	{
		/// <summary>
		/// 2437000 kHz gives 2437 MHz; any remainder is dropped.
		/// </summary>
		public static uint ToMhz(this uint frequencyKhz)
		{
			return frequencyKhz / 1000;
		}

		public static ChannelBand ToBand(this uint frequencyKhz)
		{
			return ChannelConverter.ConvertToChannelBand(frequencyKhz);
		}

		public static uint ToChannel(this uint frequencyKhz)
		{
			return ChannelConverter.ConvertToChannel(frequencyKhz);
		}
	}
}
