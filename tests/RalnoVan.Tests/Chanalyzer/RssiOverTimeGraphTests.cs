using System;
using System.Collections.Generic;
using RalnoVan.Helper;
using RalnoVan.NetworksPresenter.Windows.Drawing;
using Xunit;
using Color = RalnoVan.Infrastructure.Drawing.Color;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// The Wi-Fi RSSI-over-time graph: each network's RSSI history goes into a timeline collection
	/// as the over-time view model fills it, the selected network is moved last (drawn on top), and
	/// every line is placed on the -100..-20 dBm range over the history window.
	/// </summary>
	public class RssiOverTimeGraphTests
	{
		[Fact]
		public void SelectedNetworkIsDrawnLastAndReadingsLandOnTheWindowAndRssiRange()
		{
			var end = new DateTime(2026, 1, 1, 12, 1, 4);
			var source = new TimelineCollectionDataSource { ItsTimeSpan = TimeSpan.FromSeconds(64), ItsEndTime = end };
			var selected = new List<KeyValuePair<DateTime, int>>
			{
				new KeyValuePair<DateTime, int>(end.AddSeconds(-32), -60),
				new KeyValuePair<DateTime, int>(end, -20),
			};
			var other = new List<KeyValuePair<DateTime, int>>
			{
				new KeyValuePair<DateTime, int>(end.AddSeconds(-12.8), -80),
				new KeyValuePair<DateTime, int>(end.AddSeconds(-64), -100),
			};
			source.ItsTimeLines.Add(selected);
			source.ItsLineColors.Add(Color.FromRgb(255, 0, 0));
			source.ItsSelectedStates.Add(true);
			source.ItsTimeLines.Add(other);
			source.ItsLineColors.Add(Color.FromRgb(0, 0, 255));
			source.ItsSelectedStates.Add(false);

			source.MoveSelectedLineToEnd();

			Assert.Same(selected, source.ItsTimeLines[1]);
			Assert.Equal(new[] { false, true }, source.ItsSelectedStates);
			Assert.Equal(255, source.ItsLineColors[1].R);
			Assert.Equal(-32f, source.ItsFloatLines[1][0].Key);

			// 125 px over 64 s is one pixel per 512 ms; 85 px over 80 dB is 1.0625 px per dB, 5 px up.
			var drawable = new LinearDrawableData(source, -100f, -20f);
			var sp = new SizeParameters(125, 85);
			var otherPoints = drawable.GetLinePoints(0, sp);
			var selectedPoints = drawable.GetLinePoints(1, sp);

			// Readings come out in time order whatever order the history held them in.
			Assert.Equal(new[] { 0.0, 100.0 }, new[] { otherPoints[0].X, otherPoints[1].X });
			Assert.Equal(new[] { 80.0, 58.75 }, new[] { otherPoints[0].Y, otherPoints[1].Y });
			Assert.Equal(new[] { 62.0, 125.0 }, new[] { selectedPoints[0].X, selectedPoints[1].X });
			Assert.Equal(new[] { 37.5, -5.0 }, new[] { selectedPoints[0].Y, selectedPoints[1].Y });
		}
	}
}
