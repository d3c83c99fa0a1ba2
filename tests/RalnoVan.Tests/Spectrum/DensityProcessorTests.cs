using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Services;
using RalnoVan.Tests.Capture;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiSpy.Configs;
using RalnoVan.WiSpy.Events;
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;
using RalnoVan.WiSpy.Services;
using Xunit;
using ChannelBand = RalnoVan.WiFi.Enums.ChannelBand;
using WiFiBand = RalnoVan.WiFi.Core.Enums.ChannelBand;

namespace RalnoVan.Tests.Spectrum
{
	/// <summary>
	/// Sweeps published as the sweep processor publishes them reach the density processor, whose
	/// utilization line feeds the per-channel processor and InssiderPro's channel spectrum figures.
	/// </summary>
	public class DensityProcessorTests : IDisposable
	{
		private readonly MGColorBlend _previousKeyColors = ColorCalculator.KeyColors;
		private readonly EventAggregator _events = new EventAggregator();
		private readonly IDeviceConfig _config;
		private readonly DateTime _t0 = new DateTime(2026, 1, 1, 12, 0, 0);

		public DensityProcessorTests()
		{
			// Nothing in the project sets the key colours; the programs' views would.
			ColorCalculator.KeyColors = new MGColorBlend
			{
				Positions = new[] { 0f, 1f },
				Colors = new[] { System.Drawing.Color.Blue, System.Drawing.Color.Red },
			};
			_config = DeviceConfigFactory.GenerateDefaultConfig(new DeviceIdentifier(0x1DD5, 0x2400, 0, "usb-1-2"));
		}

		public void Dispose() => ColorCalculator.KeyColors = _previousKeyColors;

		private void Publish(DateTime at, Func<int, byte> amplitude)
		{
			var sweep = new SweepData(Enumerable.Range(0, _config.ItsPointsPerSweep).Select(amplitude), _config.ItsDeviceIdentifier) { ItsTimestamp = at };
			_events.GetEvent<SweepDataAvailableEvent>().Publish(new SweepDataEventArgs(sweep, _config));
		}

		[Fact]
		public void UtilizationIsTheShareOfSweepsInTheWindowAtOrAboveTheThreshold()
		{
			var published = new List<float[]>();
			var density = new DensityDataProcessor(_events, _config.ItsChannelBand);
			_events.GetEvent<DensityDataProcessor_NewChannelDataAvailableEvent>().Subscribe(d => published.Add((float[])d.ItsUtilizationLine.Clone()), true);

			Publish(_t0, p => 40);                 // -48 dBm, above -64 dBm
			Publish(_t0.AddSeconds(1), p => 20);   // -88 dBm, below
			Publish(_t0.AddSeconds(5), p => 20);   // the 3 s window now holds only this sweep

			Assert.Equal(3, published.Count);
			Assert.All(published[0], u => Assert.Equal(1f, u));
			Assert.All(published[1], u => Assert.Equal(0.5f, u));
			Assert.All(published[2], u => Assert.Equal(0f, u));
			Assert.NotEmpty(density.ItsColorMap);
			density.Dispose();
		}

		[Fact]
		public void ChannelsOfTheBandKeepTheirUtilizationAndAveragePowerHistory()
		{
			var density = new DensityDataProcessor(_events, _config.ItsChannelBand);
			var sweeps = new List<ChannelSweepData>();
			_events.GetEvent<DensityDataProcessor_NewChannelDataAvailableEvent>().Subscribe(sweeps.Add, true);
			var channels = new ChannelDensityProcessor(_events, null, ChannelBand.TwoGhz);
			// Every second point -48 dBm, the others -88 dBm.
			Publish(_t0, p => (byte)(p % 2 == 0 ? 40 : 20));
			Publish(_t0.AddSeconds(1), p => 40);

			var history = channels.GetChannelsAveragePowerHistoryInDbm(6);
			Assert.Equal(new[] { _t0, _t0.AddSeconds(1) }, history.Select(h => h.Key));
			// Averaged in milliwatts: half the power of -48 dBm is about -51 dBm, not the mean -68 dBm.
			Assert.Equal(10 * Math.Log10((Math.Pow(10, -4.8) + Math.Pow(10, -8.8)) / 2), history[0].Value, 6);
			Assert.Equal(-48.0, history[1].Value, 6);
			// The channel's points: every second one was above the threshold in one of the two sweeps.
			Assert.Equal(new[] { 0.5f, 1f }, channels.GetUtilizationDataForChannel(6).Distinct().OrderBy(u => u));
			Assert.Equal(ChannelBand.TwoGhz, sweeps[0].ItsChannelBand);
			// 5 GHz channels lie outside a 2.4 GHz sweep.
			Assert.Empty(channels.GetChannelsAveragePowerHistoryInDbm(36));
			channels.Dispose();
			density.Dispose();
		}

		[Fact]
		public void EachWiFiChannelOfTheSweptBandGetsTheAveragePowerOfItsPartOfTheSweep()
		{
			var density = new DensityDataProcessor(_events, _config.ItsChannelBand);
			var collections = new BssidOnlyCollections();
			var low = new ChannelDetails(WiFiBand.TwoPointFourGHz, 1, 2412);
			var high = new ChannelDetails(WiFiBand.TwoPointFourGHz, 11, 2462);
			collections.ItsChannelCollection[Channel.GetChannel(1, WiFiBand.TwoPointFourGHz)] = low;
			collections.ItsChannelCollection[Channel.GetChannel(11, WiFiBand.TwoPointFourGHz)] = high;
			// A channel of no known band is measured too, but this one lies outside the 2.4 GHz sweep.
			var outside = new ChannelDetails(WiFiBand.ChannelBandUnknown, 36, 5180);
			collections.ItsChannelCollection[Channel.GetChannel(36, WiFiBand.ChannelBandUnknown)] = outside;
			int announced = 0;
			_events.GetEvent<ChannelSpectrumUtilizationAvailableEvent>().Subscribe(e => announced++, true);

			using (var container = new CompositionContainer(new TypeCatalog(typeof(ChannelSpectrumDataProvider))))
			{
				container.ComposeExportedValue<IEventAggregator>(_events);
				container.ComposeExportedValue<IWiFiCollections>(collections);
				container.GetExportedValue<ChannelSpectrumDataProvider>();

				// -48 dBm below 2440 MHz, -88 dBm above.
				Publish(_t0, p => (byte)(_config.ItsStartFreqHz + (ulong)p * _config.ItsStepSizeHz < 2440000000UL ? 40 : 20));
				Assert.Equal(-48.0, low.ItsSpectrumUtilization.Value, 3);
				Assert.Equal(-88.0, high.ItsSpectrumUtilization.Value, 3);
				Assert.Null(outside.ItsSpectrumUtilization);
				Assert.Equal(1, announced);

				// Another band clears the figures.
				_events.GetEvent<ChannelBandVisibilityEvent>().Publish(WiFiBand.FiveGHz);
				Assert.Null(low.ItsSpectrumUtilization);
			}
			density.Dispose();
		}
	}
}
