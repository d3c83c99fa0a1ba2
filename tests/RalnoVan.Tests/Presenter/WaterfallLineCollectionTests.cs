using System;
using System.Collections.Generic;
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.Tonic.Common.Enums;
using RalnoVan.Tonic.Common.Models;
using Xunit;

namespace RalnoVan.Tests.Presenter
{
	/// <summary>
	/// The 066 waterfall (GraphsView's band waterfalls, through WaterfallController) turns a handed-in
	/// session's sweeps into one line per time slot: the readings of the slot are averaged as power
	/// (the session's reading-to-power table) and each average is drawn as the reading it falls on.
	/// </summary>
	public class WaterfallLineCollectionTests
	{
		private static readonly DateTime Start = new DateTime(2026, 1, 1, 12, 0, 0);

		private static WaterfallLineCollection Collection()
		{
			var session = new TonicSweepDeviceSessionInfo(1, 2)
			{
				ItsReadingsPerSweep = 2,
				ItsRssiToPowerLookupTable = new double[] { 0, 1, 2, 3, 4 }
			};
			return new WaterfallLineCollection(session) { ItsMaxLines = 400 };
		}

		private static SweepDataElement Sweep(double seconds, params byte[] readings)
		{
			return new SweepDataElement(readings, Start.AddSeconds(seconds), default(WsxDataElementType));
		}

		[Fact]
		public void SweepsOfOneSlotMakeOneAveragedLine()
		{
			var lines = Collection();

			bool changed = lines.AddSweeps(new List<SweepDataElement>
			{
				Sweep(0, 1, 3),
				Sweep(0.2, 3, 3),
				Sweep(0.6, 2, 4)
			});

			Assert.True(changed);
			Assert.Equal(2, lines.Count);
			Assert.Equal(Start, lines[0].ItsTimestamp);
			Assert.Equal(new[] { 1, 3 }, lines[0].ItsRssi);
			// 0.2 s and 0.6 s share the second half-second slot: (3+2)/2 = 2.5 and (3+4)/2 = 3.5 are
			// drawn as the next reading up, 3 and 4.
			Assert.Equal(Start.AddSeconds(0.5), lines[1].ItsTimestamp);
			Assert.Equal(new[] { 3, 4 }, lines[1].ItsRssi);
		}

		[Fact]
		public void ASweepOfAnotherLengthEndsTheBatch()
		{
			var lines = Collection();

			lines.AddSweeps(new List<SweepDataElement>
			{
				Sweep(0, 1, 1),
				Sweep(0.5, 2, 2, 2),
				Sweep(1.0, 4, 4)
			});

			Assert.Single(lines);
			Assert.Equal(new[] { 1, 1 }, lines[0].ItsRssi);
		}
	}
}
