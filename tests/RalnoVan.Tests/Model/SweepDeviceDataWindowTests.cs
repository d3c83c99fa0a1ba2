using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using RalnoVan.DataStoreConnection;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Events;
using RalnoVan.SweepDeviceBase.Models;
using Xunit;
using SweepDataArgs = RalnoVan.Controller.DataWindowDataEventArgs<RalnoVan.Model.Interface.IDataElement>;

namespace RalnoVan.Tests.Model
{
	/// <summary>
	/// The live sweep window (070 SweepDeviceDataWindow, bound as the LiveSession window) over the sweep
	/// data model and its SQLite store: what it keeps and publishes as sweeps arrive and as it plays.
	/// </summary>
	public sealed class SweepDeviceDataWindowTests : IDisposable
	{
		private readonly string _file = Path.Combine(Path.GetTempPath(), "sweepwindow-" + Guid.NewGuid().ToString("N") + ".db");
		private readonly EventAggregator _events = new EventAggregator();
		private readonly SweepDeviceDataModel _model;
		private readonly ISessionInfo _session;
		private readonly SweepDeviceDataWindow _window;
		private readonly List<SweepDataArgs> _sweepsPublished = new List<SweepDataArgs>();
		private readonly List<DataWindowAlteredEventArgs> _windowsPublished = new List<DataWindowAlteredEventArgs>();
		private int _sweepCount;

		public SweepDeviceDataWindowTests()
		{
			_model = new SweepDeviceDataModel(_events, new RalnoVan.SweepDeviceDataStore.SweepDeviceSqlStore(_events, new SqliteConnection()), new TimeSpanSynchronizer());
			_model.OpenDataModel(_file);
			_session = _model.CreateSession(new SweepDeviceSessionInfo(7) { ItsSessionName = "live" });
			_model.SetActiveSession(_session.ItsKey);
			_window = new SweepDeviceDataWindow(_events, _model) { WindowSpan = TimeSpan.FromSeconds(5) };
			_events.GetEvent<SweepDataAlteredEvent>().Subscribe(_sweepsPublished.Add, ThreadOption.PublisherThread, true);
			_events.GetEvent<DataWindowAlteredEvent>().Subscribe(_windowsPublished.Add, ThreadOption.PublisherThread, true);
		}

		public void Dispose()
		{
			_model.CloseDataModel();
			File.Delete(_file);
		}

		// A sweep as the device would store it; its first reading numbers it.
		private void Arrive(DateTime time)
		{
			_model.InsertDataElements(_session, new List<SweepDataElement> { new SweepDataElement(new byte[] { (byte)_sweepCount++, 1, 2, 3 }, time) });
		}

		private static int[] Numbers(IEnumerable<IDataElement> sweeps) => sweeps.Select(s => (int)((SweepDataElement)s).ItsPayload[0]).ToArray();

		[Fact]
		public void PlayingLiveTakesEachArrivingSweepOnceAndTheTailKeepsOnlyTheSpan()
		{
			DateTime now = DateTime.Now;
			DateTime start = now.AddSeconds(-20);
			Arrive(start);
			Arrive(now.AddSeconds(-2));
			Arrive(now.AddSeconds(-1));

			// The head goes to the session's first sweep; the rebuilt window (its first sweep) is published.
			_window.Reconfigure();
			Assert.Equal(start, _window.ItsHeadTime);
			Assert.Equal(new[] { 0 }, Numbers(_sweepsPublished.Single().AddedData));
			Assert.Equal(_session, _sweepsPublished.Single().ItsSessionInfo);

			// Live play: the head goes to now and only the sweeps it passed are published as added.
			_sweepsPublished.Clear();
			_window.PlayDevice();
			Assert.True(_window.ItsHeadTime >= now);
			Assert.Equal(new[] { 1, 2 }, Numbers(_sweepsPublished.Single().AddedData));
			Assert.Null(_sweepsPublished.Single().RemovedData);
			Assert.Equal(new[] { 0, 1, 2 }, Numbers(_window.ItsActiveElementCollection));
			_window.ResetTail();
			Assert.Equal(new[] { 1, 2 }, Numbers(_window.ItsActiveElementCollection));

			// A sweep that arrives is published by the next play, alone; a play with nothing new publishes nothing.
			_sweepsPublished.Clear();
			Arrive(DateTime.Now);
			Thread.Sleep(20);
			_window.PlayDevice();
			_window.PlayDevice();
			Assert.Equal(new[] { 3 }, Numbers(_sweepsPublished.Single().AddedData));
			Assert.Equal(new[] { 1, 2, 3 }, Numbers(_window.ItsActiveElementCollection));

			// A new span is announced once per interval: the full sweeps' session and the (empty) timing one.
			_window.UpdateTimes(DateTime.Now, TimeSpan.FromSeconds(10));
			Assert.Equal(new ISessionInfo[] { _session, SweepDeviceSessionInfo.NULL }, _windowsPublished.Select(w => w.ItsSessionInfo).ToArray());
			Assert.All(_windowsPublished, w => Assert.Equal(TimeSpan.FromSeconds(10), ((DataWindowPlayInfo)w).ItsTimeSpan));
		}

		[Fact]
		public void PlayingARecordingEndsAtItsLastSweepAndRewindingStopsAtItsStart()
		{
			DateTime t0 = new DateTime(2026, 3, 1, 9, 0, 0);
			for (int i = 0; i < 10; i++)
			{
				Arrive(t0.AddSeconds(i));
			}
			_window.Reconfigure();

			Assert.False(_window.PlayFile(TimeSpan.FromSeconds(3)));
			Assert.Equal(t0.AddSeconds(3), _window.ItsHeadTime);
			Assert.Equal(new[] { 0, 1, 2, 3 }, Numbers(_window.ItsActiveElementCollection));

			// A step backwards cannot be played: it counts as the end and the head stays.
			Assert.True(_window.PlayFile(TimeSpan.FromSeconds(-1)));
			Assert.Equal(t0.AddSeconds(3), _window.ItsHeadTime);

			Assert.True(_window.PlayFile(TimeSpan.FromSeconds(7)));
			Assert.Equal(9, Numbers(_window.ItsActiveElementCollection).Last());

			// Rewinding further back than the recording goes stops the head at its first sweep.
			_window.Rewind(_window.ItsHeadTime, TimeSpan.FromHours(-1));
			Assert.Equal(t0, _window.ItsHeadTime);
		}

		/// <summary>
		/// The outline the interferer tools capture (026 OutlineController) is taken from the window's newest 320
		/// sweeps: 200 older sweeps at RSSI 9 and 200 newer ones at 3 outline at 3 (2 above the noise floor of 1).
		/// </summary>
		[Fact]
		public void TheOutlineOfAnAlteredWindowIsTakenFromItsNewestSweeps()
		{
			var info = (SweepDeviceSessionInfo)_session;
			info.ItsReadingsPerSweep = 4; info.ItsMaxRssi = 10; info.ItsExpectedNoiseFloorRssi = 1;
			DateTime start = DateTime.Now.AddSeconds(-4);
			_model.InsertDataElements(_session, Enumerable.Range(0, 400)
				.Select(i => new SweepDataElement(Enumerable.Repeat((byte)(i < 200 ? 9 : 3), 4), start.AddMilliseconds(i * 10))).ToList());
			_window.Reconfigure();
			_window.PlayDevice();
			Assert.Equal(400, _window.ItsActiveElementCollection.Count);

			var events = new StickyEventAggregator();
			events.PublishSticky(new DataModelProviderEventArgs(_model, DataModelType.SweepDevice));
			var outline = new RalnoVan.Controller.OutlineController(events);
			DataWindowProvider.SetDataWindow(_window, DataModelType.SweepDevice);
			try
			{
				outline.TurnOn();
				events.GetEvent<DataWindowAlteredEvent>().Publish(new DataWindowAlteredEventArgs("test", _session));
				for (int i = 0; i < 200 && !outline.ItsHasEnoughDataFlag; i++) Thread.Sleep(25);
				outline.CalculateOutlines();
				Assert.Equal(new[] { 2, 2, 2, 2 }, outline.ItsOutlineInflectionLine);
			}
			finally
			{
				outline.Dispose();
				DataWindowProvider.SetDataWindow(null, DataModelType.Unknown);
			}
		}
	}
}
