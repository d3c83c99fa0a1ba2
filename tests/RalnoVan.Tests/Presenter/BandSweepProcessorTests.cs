using System.Collections.Generic;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Services;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Models;
using RalnoVan.WiSpy.Enums;
using Xunit;

namespace RalnoVan.Tests.Presenter
{
	/// <summary>
	/// The band graphs' sweep processors (one per band, as 066 GraphsView makes them) take a handed-in
	/// recorded session's sweep message only for their own band and then announce new density data for it.
	/// </summary>
	public class BandSweepProcessorTests
	{
		private static SweepDataAlteredEventArgs<SweepDataElement> Message(uint band)
		{
			var session = new TonicSweepDeviceSessionInfo(1, band)
			{
				ItsLiveFlag = false,
				ItsHardwareVersion = HardwareVersion.WiSpyDBx,
				ItsStartingFrequencyKhz = 2400000,
				ItsStepSizeHz = 250000,
				ItsReadingsPerSweep = 4
			};
			return new SweepDataAlteredEventArgs<SweepDataElement>
			{
				ItsSessionInfo = session,
				ItsAddedData = new List<SweepDataElement>(),
				ItsRemovedData = new List<SweepDataElement>()
			};
		}

		[Fact]
		public void EachBandProcessorTakesOnlyItsOwnBandsSweepsAndAnnouncesThem()
		{
			var eventAggregator = new EventAggregator();
			var announced = new List<uint>();
			eventAggregator.GetEvent<NewDensityDataAvailableEvent>().Subscribe(announced.Add, true);
			using (new TonicSweepDataProcessor(eventAggregator, ChannelBand.TWO_GHZ))
			using (new TonicSweepDataProcessor(eventAggregator, ChannelBand.SIX_GHZ))
			{
				eventAggregator.GetEvent<SweepDataAlteredEvent>().Publish(Message(ChannelBand.FIVE_GHZ));
				Assert.Empty(announced);

				eventAggregator.GetEvent<SweepDataAlteredEvent>().Publish(Message(ChannelBand.TWO_GHZ));
				Assert.Equal(new[] { ChannelBand.TWO_GHZ }, announced);
			}
		}
	}
}
