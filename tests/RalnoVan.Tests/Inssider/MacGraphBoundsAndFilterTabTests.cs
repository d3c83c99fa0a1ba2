using System;
using System.Collections.Generic;
using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Models;
using RalnoVan.WiFi.Interfaces;
using Xunit;
using CoreChannelBand = RalnoVan.WiFi.Core.Enums.ChannelBand;
using MacChannelBand = RalnoVan.WiFi.Enums.ChannelBand;

namespace RalnoVan.Tests.Inssider
{
	/// <summary>
	/// Rules the Mac graphs and filter tabs rest on: the Mac band names reach the same channel table as
	/// the Windows ones; a closed filter tab hands itself to its remove callback; re-selecting flashes.
	/// </summary>
	public class MacGraphBoundsAndFilterTabTests
	{
		[Fact]
		public void MacBandBoundsComeFromTheChannelTableAndABandWithoutOneIsRefused()
		{
			ChannelBandBoundsProvider bounds = new NetworkDrawingSizeInitializer();
			var sizes = (NetworkDrawingSizeInitializer)bounds;

			Assert.Equal(sizes.GetMinFreqMhzForBand(CoreChannelBand.TwoPointFourGHz), bounds.GetMinFreqMhzForBand(MacChannelBand.TwoGhz));
			Assert.Equal(sizes.GetMaxFreqMhzForBand(CoreChannelBand.FiveGHz), bounds.GetMaxFreqMhzForLocale(MacChannelBand.FiveGhz));
			Assert.True(bounds.GetMinFreqMhzForBand(MacChannelBand.TwoGhz) < bounds.GetMaxFreqMhzForLocale(MacChannelBand.TwoGhz));
			Assert.Equal(bounds.GetMinFreqMhzForBand(MacChannelBand.FiveGhz),
				sizes.GetMinFreqMhzForBandAndYAxisAlignment(MacChannelBand.FiveGhz, NetworkGraphYAxisAlignmentEnum.AxisCenter));
			Assert.Throws<ArgumentOutOfRangeException>(() => bounds.GetMinFreqMhzForBand(MacChannelBand.Zigbee));
		}

		[Fact]
		public void ClosingATabHandsItToItsRemoveCallbackAndReselectingRaisesTheFlagThenClearsIt()
		{
			var removed = new List<RalnoVan.Inssider.Interfaces.ITabElement>();
			var tab = new BaseFilterTab("SSID: lab") { ItsRemoveCallbackDelegate = removed.Add };
			var flags = new List<bool>();
			tab.PropertyChanged += (s, e) => { if (e.PropertyName == "ItsReselectFlag") flags.Add(tab.ItsReselectFlag); };

			tab.Reselect();
			tab.Remove();

			Assert.Equal(new[] { true, false }, flags);
			Assert.Same(tab, Assert.Single(removed));
			new BaseFilterTab("no callback").Remove();
		}
	}
}
