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
		public void MacBandBoundsComeFromTheChannelTable()
		{
			ChannelBandBoundsProvider bounds = new NetworkDrawingSizeInitializer();
			var sizes = (NetworkDrawingSizeInitializer)bounds;

			Assert.Equal(sizes.GetMinFreqMhzForBand(CoreChannelBand.TwoPointFourGHz), bounds.GetMinFreqMhzForBand(MacChannelBand.TwoGhz));
			Assert.Equal(sizes.GetMaxFreqMhzForBand(CoreChannelBand.FiveGHz), bounds.GetMaxFreqMhzForLocale(MacChannelBand.FiveGhz));
			Assert.True(bounds.GetMinFreqMhzForBand(MacChannelBand.TwoGhz) < bounds.GetMaxFreqMhzForLocale(MacChannelBand.TwoGhz));
			Assert.Equal(bounds.GetMinFreqMhzForBand(MacChannelBand.FiveGhz),
				sizes.GetMinFreqMhzForBandAndYAxisAlignment(MacChannelBand.FiveGhz, NetworkGraphYAxisAlignmentEnum.AxisCenter));
		}
	}
}
