using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using RalnoVan.DataStoreConnection;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using RalnoVan.Player;
using RalnoVan.SweepDeviceBase.Models;
using Xunit;
using CommandChangedEventArgs = RalnoVan.View.CommandChangedEventArgs;
using PlayerState = RalnoVan.Enum.PlayerState;
using ViewPlayerState = RalnoVan.View.PlayerState;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// Playback of a recording through the player (026 DataPlayer): the playback buttons' requests
	/// move the head of the window DataWindowProvider holds over the sweeps of a recorded session of
	/// the sweep data model (070 over the 071 SQLite store), and the player pauses itself at the end.
	/// </summary>
	public sealed class DataPlayerTests : IDisposable
	{
		private static readonly DateTime T0 = new DateTime(2026, 3, 1, 9, 0, 0);
		private const int SweepCount = 20;

		private readonly string _file = Path.Combine(Path.GetTempPath(), "playback-" + Guid.NewGuid().ToString("N") + ".db");
		private readonly StickyEventAggregator _events = new StickyEventAggregator();
		private readonly SweepDeviceDataModel _model;
		private readonly SweepWindow _window;
		private readonly SweepWindow _wifiWindow;
		private readonly DataPlayer _player;
		private readonly List<ViewPlayerState> _announced = new List<ViewPlayerState>();

		// The sweep window (070 SweepDeviceDataWindow) is written against a later data model
		// (TimingAndSpectralDataInterval...); this is the smallest window over the project's
		// AbstractDataWindow that plays a recording by the span, as that one does.
		private sealed class SweepWindow : AbstractDataWindow
		{
			public SweepWindow(IEventAggregator events, IDataModel model) : base(events, model) { }
			public override void ClearData() => FullSpectrumSweeps.Clear();
			public override StringBuilder GetSweepSqlDumpOfSize(int max) => DataWindowElementCollection.GetSqlDumpOfSize(FullSpectrumSweeps, max);
			public override void PlayDevice() => FullSpectrumSweeps.Play();
			public override bool PlayFile(TimeSpan span)
			{
				bool ended = FullSpectrumSweeps.Play(span);
				ItsHeadTime = FullSpectrumSweeps.ItsHeadTime;
				return ended;
			}
			public override void PublishDataWindowAlteredEvent() { }
			public override void Reconfigure() => FullSpectrumSweeps.Reconfigure(WindowSpan);
			public override void ResetTail() => FullSpectrumSweeps.ResetTail();
			public override void ResetTailTime() => FullSpectrumSweeps.ResetTail();
			public override void Rewind(DateTime headTime, TimeSpan rewindBy) => FullSpectrumSweeps.Rewind(rewindBy);
			public override void UpdateTimes(DateTime headTime, TimeSpan span)
			{
				ItsHeadTime = headTime;
				WindowSpan = span;
				FullSpectrumSweeps.ResetHead(headTime);
				Reconfigure();
			}
		}

		public DataPlayerTests()
		{
			_model = new SweepDeviceDataModel(_events, new RalnoVan.SweepDeviceDataStore.SweepDeviceSqlStore(_events, new SqliteConnection()), new TimeSpanSynchronizer());
			_model.OpenDataModel(_file);
			ISessionInfo session = _model.CreateSession(new SweepDeviceSessionInfo(7) { ItsSessionName = "recording" });
			_model.InsertDataElements(session, Enumerable.Range(0, SweepCount)
				.Select(i => new SweepDataElement(new byte[] { (byte)i, 1, 2, 3 }, T0.AddSeconds(i))).ToList());
			_model.SetActiveSession(session.ItsKey);

			_window = new SweepWindow(_events, _model) { WindowSpan = TimeSpan.FromSeconds(5) };
			_wifiWindow = new SweepWindow(_events, _model) { WindowSpan = TimeSpan.FromSeconds(5) };
			DataWindowProvider.SetDataWindow(_window, DataModelType.SweepDevice);
			DataWindowProvider.ItsWifiDataWindow = _wifiWindow;

			_events.GetEvent<CommandChangedEvent>().Subscribe(args => { lock (_announced) _announced.Add(args.ItsPlayerState); }, ThreadOption.PublisherThread, true);
			_player = new DataPlayer(_events);
			_player.Start();
		}

		public void Dispose()
		{
			_player.Dispose();
			DataWindowProvider.SetDataWindow(null, DataModelType.Unknown);
			DataWindowProvider.ItsWifiDataWindow = null;
			_model.CloseDataModel();
			File.Delete(_file);
		}

		private static bool WaitFor(Func<bool> condition)
		{
			for (int i = 0; i < 200 && !condition(); i++) Thread.Sleep(50);
			return condition();
		}

		private void Request(ViewPlayerState state)
		{
			// As the playback buttons (PlaybackUserControl) ask for a state.
			_events.GetEvent<PlayerStateChangedEvent>().Publish(new CommandChangedEventArgs(state, "test"));
		}

		private int[] WindowSweeps() => _window.ItsActiveElementCollection.Select(e => (int)((SweepDataElement)e).ItsPayload[0]).ToArray();

		[Fact]
		public void PlayingARecordingMovesTheWindowOverItsSweepsAndPausesAtItsEnd()
		{
			_player.SeekToTime(T0.AddSeconds(1.5), true);
			Assert.True(WaitFor(() => _window.ItsHeadTime == T0.AddSeconds(1.5)));
			Assert.True(WaitFor(() => _player.Status.State == PlayerState.Paused));
			Assert.Equal(new[] { 0, 1 }, WindowSweeps());

			Request(ViewPlayerState.FastForward);   // twice the recorded speed
			Request(ViewPlayerState.FastForward);   // four times
			Request(ViewPlayerState.FastForward);   // eight times
			Assert.Equal(PlayerState.FastForward, _player.ItsCurrentCommand.ItsState);
			Assert.Equal(8, ((PlayFileCommand)_player.ItsCurrentCommand).ItsSpeed);

			Assert.True(WaitFor(() => _window.ItsHeadTime > T0.AddSeconds(4)), "head " + _window.ItsHeadTime.TimeOfDay);
			// At the last sweep the player pauses by itself.
			Assert.True(WaitFor(() => _player.Status.State == PlayerState.Paused), "state " + _player.Status.State);
			Assert.True(_window.ItsHeadTime >= T0.AddSeconds(SweepCount - 1));
			Assert.Equal(SweepCount - 1, WindowSweeps().Last());
			Assert.Equal(Enumerable.Range(0, SweepCount), WindowSweeps());
			_window.ResetTail();
			Assert.True(WindowSweeps().All(i => i >= SweepCount - 6));

			lock (_announced)
			{
				Assert.Contains(ViewPlayerState.FastForward, _announced);
				Assert.Equal(ViewPlayerState.Paused, _announced.Last());
			}
		}

		[Fact]
		public void APauseHoldsTheHeadASeekMovesBothWindowsAndStopIsReportedOnceRun()
		{
			_player.SeekToTime(T0, true);
			Assert.True(WaitFor(() => _window.ItsHeadTime == T0));
			Request(ViewPlayerState.Playing);
			Assert.True(WaitFor(() => _window.ItsHeadTime > T0.AddSeconds(0.5)));

			Request(ViewPlayerState.Paused);
			Assert.True(WaitFor(() => _player.Status.State == PlayerState.Paused));
			DateTime held = _window.ItsHeadTime;
			Thread.Sleep(1000);
			Assert.Equal(held, _window.ItsHeadTime);

			// A seek with a span moves the sweep window and the Wi-Fi window with it, and the player
			// goes on with what it did before (paused).
			_player.SyncTo(T0.AddSeconds(12.5), TimeSpan.FromSeconds(3));
			Assert.True(WaitFor(() => _wifiWindow.ItsHeadTime == T0.AddSeconds(12.5)));
			Assert.True(WaitFor(() => _player.Status.State == PlayerState.Paused));
			Assert.Equal(T0.AddSeconds(12.5), _window.ItsHeadTime);
			Assert.Equal(TimeSpan.FromSeconds(3), _window.ItsTimeSpan);
			Assert.Equal(new[] { 10, 11, 12 }, WindowSweeps());

			_player.Stop();
			Assert.True(WaitFor(() => _player.Status.State == PlayerState.Stopped));
			Thread.Sleep(500);
			Assert.Equal(T0.AddSeconds(12.5), _window.ItsHeadTime);
		}
	}
}
