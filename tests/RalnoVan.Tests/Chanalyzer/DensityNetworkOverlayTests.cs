using System.Drawing;
using RalnoVan.Drawing;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Models;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// The density view's network overlay: each radio or access point handed in from the Wi-Fi model
	/// is drawn from its centre, width, signal and phy style.
	/// </summary>
	public class DensityNetworkOverlayTests
	{
		static AccessPoint Ap(string bssid, string ssid, uint channel, ChannelBand band, WlanPhyType phy, ChannelWidthSupport width, uint? secondary = null)
		{
			var raw = new RawNetworkData(0, (int)channel, false) { ItsBssid = new MacAddress(bssid), ItsSsid = ssid, ItsRssi = -55 };
			var phySettings = raw.ItsPhyTypeSettings;
			phySettings.ItsPrimaryChannel = channel;
			phySettings.ChannelBand = band;
			phySettings.ItsChannelWidth = width;
			phySettings.SetSupportedPhyTypes(new[] { phy });
			if (secondary.HasValue)
			{
				phySettings.ItsSecondaryChannel = secondary.Value;
				phySettings.ItsSecondaryChannelValid = true;
			}
			return new AccessPoint(raw);
		}

		[Fact]
		public void ABondedFiveGigahertzRadioIsDrawnAcrossBothChannels()
		{
			var ap = Ap("00:11:22:33:44:50", "Office", 36, ChannelBand.FiveGHz, WlanPhyType.Vht, ChannelWidthSupport.Forty, 40);
			var radio = new RadioGroup(ap.ItsBssid, new[] { ap });

			var drawable = new DrawableRadio(radio, Color.Red);

			Assert.Equal(5190f, drawable.ItsCenterFrequency);
			Assert.Equal(40f, drawable.ItsChannelWidth);
			Assert.Equal(-55, drawable.ItsSignal);
			Assert.False(drawable.NetworkIsBStyle());
		}

		[Fact]
		public void ALegacyAccessPointGetsTheBStyleArcAndItsSsidAsLabel()
		{
			var ap = Ap("00:11:22:33:44:60", "Lab", 6, ChannelBand.TwoPointFourG, WlanPhyType.Hrdsss, ChannelWidthSupport.Twenty);

			var drawable = new DrawableAp(ap, Color.Blue);

			Assert.Equal(2437f, drawable.ItsCenterFrequency);
			Assert.True(drawable.NetworkIsBStyle());
			Assert.Equal("Lab", drawable.GetNetworkLabel());
		}

		[Fact]
		public void AnEmptyRadioGroupHasNoCentreOrWidth()
		{
			var radio = new RadioGroup(new MacAddress("00:11:22:33:44:70"), new AccessPoint[0]);

			var drawable = new DrawableRadio(radio, Color.Green);

			Assert.Equal(0f, drawable.ItsCenterFrequency);
			Assert.Equal(0f, drawable.ItsChannelWidth);
			Assert.False(drawable.NetworkIsBStyle());
		}
	}
}
