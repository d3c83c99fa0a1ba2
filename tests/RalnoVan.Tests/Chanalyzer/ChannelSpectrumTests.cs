using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RalnoVan.Controller;
using RalnoVan.Services;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.View;
using RalnoVan.View.DataContext;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// The channel table's spectrum figures (026 ChannelSpectrumDataCalculator): a channel's powers,
	/// noise floor and grade come from the session's density trace over the channel's readings.
	/// </summary>
	public sealed class ChannelSpectrumTests
	{
		private readonly SweepDeviceSessionInfo _session;
		private readonly ChannelSpectrumDataCalculator _calculator;

		public ChannelSpectrumTests()
		{
			// 2400 MHz up in 1 MHz steps, 10 readings; RSSI i reads as (i - 100) dBm.
			_session = new SweepDeviceSessionInfo(1)
			{
				ItsStartingFrequencyKhz = 2400000, ItsStepSizeHz = 1000000, ItsReadingsPerSweep = 10,
				ItsDataCeiling = 20, ItsMaxRssi = 20, ItsAmplitudeResolutionDbm = 1, ItsAmplitudeOffsetDbm = -100
			};
			_session.Initialize();
			var trace = new DensityTraceDefinition
			{
				ItsAveragePowerInRssiPerStep = Enumerable.Repeat(10f, 10).ToArray(),
				ItsAverageRssiPerStep = Enumerable.Repeat(10f, 10).ToArray(),
				ItsCurrentRssiPerStep = Enumerable.Repeat(12, 10).ToArray(),
				ItsMaxRssiPerStep = Enumerable.Repeat(15, 10).ToArray()
			};
			_calculator = new ChannelSpectrumDataCalculator(_session, trace, new DensityMapDefinition());
		}

		[Fact]
		public void A_channel_in_the_sweep_takes_its_powers_from_the_readings_it_covers()
		{
			var channel = new ChanChannel(2402f, 2406f);

			_calculator.CalculateSpectrumDataForChannel(channel, 10);

			// Readings 2..6 are summed and divided by the 5 the span counts, and the linear mean is
			// read back at the next table entry up: RSSI 10, 12 and 15.
			Assert.Equal(-90f, channel.ItsAverageDbm);
			Assert.Equal(-88f, channel.ItsCurrentDbm);
			Assert.Equal(-85f, channel.ItsMaxDbm);
			// The noise floor is the mean raw reading (50 / 5 = RSSI 10).
			Assert.Equal(-90f, channel.ItsNoiseFloorDbm);
			// No density above the grading floor (RSSI 100): the channel is clear.
			Assert.Equal(100f, channel.ItsGrade);
		}

		[Fact]
		public void A_channel_outside_the_sweep_is_graded_zero_and_keeps_its_powers()
		{
			var channel = new ChanChannel(2395f, 2399f) { ItsGrade = 50f, ItsAverageDbm = -60f };

			_calculator.CalculateSpectrumDataForChannel(channel, 10);

			Assert.Equal(0f, channel.ItsGrade);
			Assert.Equal(-60f, channel.ItsAverageDbm);
		}

		/// <summary>
		/// The channel table's headers paint before the density controller hands it any channels,
		/// with the sort column a new user's settings hold (the first).
		/// </summary>
		[Fact]
		public void The_channel_table_paints_its_headers_before_any_channels_are_set()
		{
			using (var form = new Form { Width = 800, Height = 300 })
			{
				var table = new ChannelTableView { Dock = DockStyle.Fill };
				form.Controls.Add(table);
				form.Show();
				var grid = table.ItsDataGridView;

				using (var bitmap = new Bitmap(grid.Width, grid.Height))
				{
					Assert.Null(Record.Exception(() => grid.DrawToBitmap(bitmap, new Rectangle(Point.Empty, grid.Size))));
				}
			}
		}
	}
}
