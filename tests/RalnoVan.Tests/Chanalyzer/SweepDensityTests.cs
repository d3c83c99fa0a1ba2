using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using RalnoVan.Controller;
using RalnoVan.DataStoreConnection;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Events;
using RalnoVan.SweepDeviceBase.Models;
using Xunit;
using DataWindowAlteredEventArgs = RalnoVan.Model.Events.DataWindowAlteredEventArgs;
using DataWindowAlteredEvent = RalnoVan.Model.Events.DataWindowAlteredEvent;
using SwapActiveSessionEvent = RalnoVan.Model.Events.SwapActiveSessionEvent;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// The main form's density processor (026 SweepDeviceDensityDataProcessor): sweeps entering and
	/// leaving the played window of the active session are tallied per (step, RSSI) and published
	/// as NewDensityDataEvent for the density views.
	/// </summary>
	public sealed class SweepDensityTests : IDisposable
	{
		private readonly EventAggregator _events = new EventAggregator();
		private readonly SweepDeviceSessionInfo _session;
		private readonly SweepDeviceSessionInfo _inactive;
		private readonly Model _model;
		private readonly SweepDeviceDensityDataProcessor _processor;
		private readonly List<NewDensityDataEventArgs> _published = new List<NewDensityDataEventArgs>();

		// The sweep model with the session the player shows set as its active one.
		private sealed class Model : SweepDeviceDataModel
		{
			public Model(IEventAggregator events, ISessionInfo active, ISessionInfo inactive)
				: base(events, new RalnoVan.SweepDeviceDataStore.SweepDeviceSqlStore(events, new SqliteConnection()), new TimeSpanSynchronizer())
			{
				ItsActiveSession = active;
				ItsInactiveSession = inactive;
			}
		}

		// An empty played window (the processor rebuilds from it when the window changes).
		private sealed class EmptyWindow : AbstractDataWindow
		{
			public EmptyWindow(IEventAggregator events, IDataModel model) : base(events, model) { }
			public override void ClearData() { }
			public override StringBuilder GetSweepSqlDumpOfSize(int max) => new StringBuilder();
			public override void PlayDevice() { }
			public override bool PlayFile(TimeSpan span) => true;
			public override void PublishDataWindowAlteredEvent() { }
			public override void Reconfigure() { }
			public override void ResetTail() { }
			public override void ResetTailTime() { }
			public override void Rewind(DateTime headTime, TimeSpan rewindBy) { }
			public override void UpdateTimes(DateTime headTime, TimeSpan span) { }
		}

		public SweepDensityTests()
		{
			_session = new SweepDeviceSessionInfo(3)
			{
				ItsReadingsPerSweep = 4, ItsMaxRssi = 10, ItsDataCeiling = 10,
				ItsAmplitudeResolutionDbm = 1, ItsAmplitudeOffsetDbm = -100, ItsExpectedNoiseFloorRssi = 1
			};
			_session.Initialize();
			// A second recording shown in the inactive view: 6 readings a sweep.
			_inactive = new SweepDeviceSessionInfo(5)
			{
				ItsReadingsPerSweep = 6, ItsMaxRssi = 10, ItsDataCeiling = 10,
				ItsAmplitudeResolutionDbm = 1, ItsAmplitudeOffsetDbm = -100, ItsExpectedNoiseFloorRssi = 1
			};
			_inactive.Initialize();
			_model = new Model(_events, _session, _inactive);
			DataWindowProvider.SetDataWindow(new EmptyWindow(_events, _model), DataModelType.SweepDevice);
			_processor = new SweepDeviceDensityDataProcessor(_events, _model) { IsPrimary = true };
			_events.GetEvent<NewDensityDataEvent>().Subscribe(e => { lock (_published) _published.Add(e); }, ThreadOption.PublisherThread, true);

			// The window moved: the processor sizes its tallies from the session and publishes them.
			_events.GetEvent<DataWindowAlteredEvent>().Publish(new DataWindowAlteredEventArgs("test", _session));
			Assert.NotNull(WaitForPublished(1));
		}

		public void Dispose()
		{
			_processor.Dispose();
			DataWindowProvider.SetDataWindow(null, DataModelType.Unknown);
		}

		private NewDensityDataEventArgs WaitForPublished(int count)
		{
			for (int i = 0; i < 200; i++)
			{
				lock (_published)
				{
					if (_published.Count >= count) return _published[count - 1];
				}
				Thread.Sleep(25);
			}
			return null;
		}

		private static SweepDataElement Sweep(params byte[] rssi) => new SweepDataElement(rssi, DateTime.Now);

		private void Alter(ISessionInfo session, List<IDataElement> added, List<IDataElement> removed)
		{
			_events.GetEvent<SweepDataAlteredEvent>().Publish(new RalnoVan.Controller.DataWindowDataEventArgs<IDataElement>(added, removed, session));
		}

		[Fact]
		public void SweepsEnteringAndLeavingTheWindowAreTalliedPerStepAndRssi()
		{
			var first = Sweep(2, 5, 5, 0);
			Alter(_session, new List<IDataElement> { first }, null);
			Assert.NotNull(WaitForPublished(2));
			Alter(_session, new List<IDataElement> { Sweep(2, 7, 5, 3) }, null);
			NewDensityDataEventArgs added = WaitForPublished(3);
			Assert.NotNull(added);
			int[,] map = added.ItsDensityMapDefinition.ItsRawDensityMap;
			Assert.Equal(2, map[0, 2]);
			Assert.Equal(1, map[1, 5]);
			Assert.Equal(1, map[1, 7]);
			Assert.Equal(2, map[2, 5]);
			// A reading of 0 is in the map but not in the step's sweep count.
			Assert.Equal(1, map[3, 0]);
			Assert.Equal(new[] { 2, 2, 2, 1 }, added.ItsDensityMapDefinition.ItsSweepCountList);
			Assert.Equal(7, added.ItsMaxRssiEver);
			Assert.Same(_session, added.ItsConfigDataDefinition.ItsSweepDeviceSessionInfo);
			Assert.Equal(-99f, added.ItsConfigDataDefinition.ItsNoiseFloorDbm);

			// The first sweep leaves the window.
			Alter(_session, null, new List<IDataElement> { first });
			NewDensityDataEventArgs removed = WaitForPublished(4);
			Assert.NotNull(removed);
			Assert.Equal(1, removed.ItsDensityMapDefinition.ItsRawDensityMap[0, 2]);
			Assert.Equal(0, removed.ItsDensityMapDefinition.ItsRawDensityMap[1, 5]);
			Assert.Equal(new[] { 1, 1, 1, 1 }, removed.ItsDensityMapDefinition.ItsSweepCountList);
		}

		[Fact]
		public void EverySweepOfABatchIsTallied()
		{
			// A batch as a rebuild hands in a full window: many sweeps with the same readings.
			var batch = Enumerable.Range(0, 50000).Select(i => (IDataElement)Sweep(2, 5, 7, 3)).ToList();
			Alter(_session, batch, null);
			NewDensityDataEventArgs added = WaitForPublished(2);
			Assert.NotNull(added);
			int[,] map = added.ItsDensityMapDefinition.ItsRawDensityMap;
			Assert.Equal(50000, map[0, 2]);
			Assert.Equal(50000, map[1, 5]);
			Assert.Equal(50000, map[2, 7]);
			Assert.Equal(50000, map[3, 3]);
			Assert.Equal(new[] { 50000, 50000, 50000, 50000 }, added.ItsDensityMapDefinition.ItsSweepCountList);
		}

		[Fact]
		public void SwappingInTheInactiveSessionPublishesItsTallies()
		{
			// The inactive view's swap button: the data model swaps its sessions, and the density
			// views are handed the tallies of the session now active.
			_model.TurnOn();
			try
			{
				_events.GetEvent<SwapActiveSessionEvent>().Publish(EventArgs.Empty);
				NewDensityDataEventArgs swapped = WaitForPublished(2);
				Assert.NotNull(swapped);
				Assert.Same(_inactive, swapped.ItsConfigDataDefinition.ItsSweepDeviceSessionInfo);
				Assert.Equal(6, swapped.ItsDensityMapDefinition.ItsRawDensityMap.GetLength(0));
			}
			finally
			{
				_model.TurnOff();
			}
		}

		[Fact]
		public void AnotherSessionsSweepsAndSweepsOfAnotherLengthAreNotTallied()
		{
			Alter(new SweepDeviceSessionInfo(9), new List<IDataElement> { Sweep(4, 4, 4, 4) }, null);
			Alter(_session, new List<IDataElement> { Sweep(4, 4, 4) }, null);
			NewDensityDataEventArgs last = WaitForPublished(2);
			Assert.NotNull(last);
			Thread.Sleep(200);
			lock (_published) Assert.Equal(2, _published.Count);
			Assert.Equal(new[] { 0, 0, 0, 0 }, last.ItsDensityMapDefinition.ItsSweepCountList);
			Assert.Equal(0, last.ItsDensityMapDefinition.ItsRawDensityMap[0, 4]);
		}
	}
}
