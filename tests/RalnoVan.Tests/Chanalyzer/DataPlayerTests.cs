using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Ninject;
using RalnoVan.DataStoreConnection;
using RalnoVan.Diagnostics.IoC;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;
using RalnoVan.Model.Interface;
using RalnoVan.Controller.DeviceClassification;
using RalnoVan.Player;
using RalnoVan.SweepDeviceBase.Models;
using Xunit;
using CommandChangedEventArgs = RalnoVan.View.CommandChangedEventArgs;
using PlayerState = RalnoVan.Enum.PlayerState;
using MiddleDataPlayer = RalnoVan.Controller.DataPlayer;
using MiddleDataWindow = RalnoVan.Model.TimeWindow.DataWindow;
using DataWindowAlteredEventArgs = RalnoVan.Model.TimeWindow.DataWindowAlteredEventArgs;
using DataWindowSweepCollection = RalnoVan.Model.TimeWindow.DataWindowSweepCollection;
using DataWindowWifiCollection = RalnoVan.Model.TimeWindow.DataWindowWifiCollection;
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
			Assert.True(WaitFor(() => WindowSweeps().SequenceEqual(new[] { 0, 1 })), "sweeps " + string.Join(",", WindowSweeps()));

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

	/// <summary>
	/// The middle generation's playback (026 Controller.DataPlayer and its commands over 062's DataStore and
	/// TimeWindow.DataWindow, fronted by the older sweep manager): the commands take the player, store and window
	/// from the program's kernel, as their constructors ask it; a window update moves the window over the live
	/// session's recorded sweeps and play moves its head on from there.
	/// </summary>
	public sealed class MiddleDataPlayerTests : IDisposable
	{
		private static readonly DateTime T0 = new DateTime(2026, 3, 1, 9, 0, 0);
		private const int SessionId = 5;

		private static DataStore s_store;
		private static MiddleDataWindow s_window;
		private static MiddleDataPlayer s_player;

		static MiddleDataPlayerTests()
		{
			IKernel kernel = DependencyInjection.Instance.ItsKernel;
			kernel.Bind<DataStore>().ToMethod(ctx => s_store);
			kernel.Bind<MiddleDataWindow>().ToMethod(ctx => s_window);
			kernel.Bind<MiddleDataPlayer>().ToMethod(ctx => s_player);
		}

		private readonly List<DataWindowAlteredEventArgs> _altered = new List<DataWindowAlteredEventArgs>();

		public MiddleDataPlayerTests()
		{
			var manager = new RalnoVan.Model.WiSpy.SweepDeviceManager();
			s_store = new DataStore(manager);
			// The live database's two tables (the code makes them nowhere): the sweep table holds the columns of both
			// its writers, the Wi-Fi ones with defaults, as the window's Wi-Fi read casts every row of it.
			using (var connection = new SQLiteConnection("Data Source=" + s_store.ItsLiveDatabase + ";Version=3;"))
			{
				connection.Open();
				Execute(connection, "CREATE TABLE WiSpyHeader (id INTEGER PRIMARY KEY, Name TEXT, SessionId INTEGER, HardwareVersion TEXT, Time INTEGER, StartFreq INTEGER, StepSize INTEGER, Readings INTEGER, Offset REAL, Resolution REAL, Rssi INTEGER, Image BLOB, Complete INTEGER)");
				Execute(connection, "CREATE TABLE WiSpy (id INTEGER PRIMARY KEY, WiSpyHeader_id INTEGER, Time INTEGER, Msec INTEGER, Data BLOB, "
					+ "SrcMac TEXT DEFAULT '000000000000', Ssid TEXT DEFAULT '', Channel INTEGER DEFAULT 0, Rssi INTEGER DEFAULT 0, "
					+ "SupportedRates INTEGER DEFAULT 0, Mode TEXT DEFAULT '', SignalQuality TEXT DEFAULT '', Privacy TEXT DEFAULT '')");
			}

			var session = new SweepDeviceSessionInfo
			{
				ItsIsLiveFlag = true, ItsHardwareVersion = RalnoVan.WiSpy.Enums.HardwareVersion.WiSpyDBx,
				ItsStartingFrequencyKhz = 2400000, ItsStepSizeHz = 1000000, ItsReadingsPerSweep = 3,
				ItsAmplitudeOffsetDbm = -134.5f, ItsAmplitudeResolutionDbm = 0.5f, ItsMaxRssi = 255, ItsDataCeiling = 255
			};
			session.Initialize();
			s_store.StoreDeviceInfo(SessionId, session);
			using (var connection = new SQLiteConnection("Data Source=" + s_store.ItsLiveDatabase + ";Version=3;"))
			{
				connection.Open();
				for (int i = 0; i < 20; i++)
				{
					Execute(connection, "INSERT INTO WiSpy (WiSpyHeader_id, Time, Msec, Data) SELECT id, @time, 0, @data FROM WiSpyHeader WHERE SessionId = @session",
						new SQLiteParameter("@time", RalnoVan.Model.Persistence.DatatypeConversion.GetMillisecondsSinceEpoch(T0.AddSeconds(i))),
						new SQLiteParameter("@data", new byte[] { (byte)(100 + i), 150, 200 }),
						new SQLiteParameter("@session", SessionId));
				}
			}

			Assert.True(s_store.ActivateSessionId(SessionId));
			s_window = new MiddleDataWindow(s_store, new DataWindowSweepCollection(s_store, manager),
				new DataWindowWifiCollection(s_store, new RalnoVan.Model.Wifi.WifiDataContainer()));
			s_window.DataWindowAlteredEvent.ItsEvent += (sender, e) => { lock (_altered) _altered.Add(e); };
			s_player = new MiddleDataPlayer(s_window);
			s_player.Start();
		}

		public void Dispose()
		{
			s_player.Dispose();
			s_store.Dispose();
			File.Delete(s_store.ItsLiveDatabase);
		}

		private static void Execute(SQLiteConnection connection, string sql, params SQLiteParameter[] parameters)
		{
			using (var command = new SQLiteCommand(sql, connection))
			{
				command.Parameters.AddRange(parameters);
				command.ExecuteNonQuery();
			}
		}

		private static bool WaitFor(Func<bool> condition)
		{
			DateTime until = DateTime.Now.AddSeconds(10);
			while (!condition() && DateTime.Now < until) Thread.Sleep(50);
			return condition();
		}

		[Fact]
		public void AWindowUpdateMovesTheWindowOverTheSessionsSweepsAndPlayMovesItsHeadOn()
		{
			s_player.UpdateDataWindowTimesImmediate(T0.AddSeconds(10), TimeSpan.FromSeconds(4));

			Assert.True(WaitFor(() => s_window.ItsHeadTime == T0.AddSeconds(10)));
			Assert.True(WaitFor(() => { lock (_altered) return _altered.Count == 1; }));
			Assert.Equal(TimeSpan.FromSeconds(4), s_window.ItsTimeSpan);
			Assert.Equal(new[] { 6, 7, 8, 9, 10 }, s_window.GetSweepCollectionClone().Select(sweep => sweep[0] - 100));
			// The update goes back to what the player did before it (a pause).
			Assert.True(WaitFor(() => s_player.ItsCurrentCommand is RalnoVan.Controller.PauseCommand));

			s_player.Play();
			Assert.True(WaitFor(() => s_window.ItsHeadTime > T0.AddSeconds(10.5)));
			Assert.IsType<RalnoVan.Controller.PlayFileCommand>(s_player.ItsCurrentCommand);
		}

		/// <summary>
		/// The oldest playback control (026 View.PlaybackControl) drives the player the kernel gives
		/// (DataPlayer.Instance): its play, fast and pause buttons set the player's commands, and its longer-span button
		/// steps the window the kernel gives from 4 s up the ladder to 30 s, over the session's sweeps.
		/// </summary>
		[Fact]
		public void ThePlaybackControlsButtonsDriveThePlayerAndStepTheWindowsSpan()
		{
			s_player.UpdateDataWindowTimesImmediate(T0.AddSeconds(10), TimeSpan.FromSeconds(4));
			Assert.True(WaitFor(() => s_player.ItsCurrentCommand is RalnoVan.Controller.PauseCommand && s_window.ItsTimeSpan == TimeSpan.FromSeconds(4)));

			using (var control = new RalnoVan.View.PlaybackControl { ClickTimerInterval = 100 })
			{
				Click(control, "playButton");
				Assert.IsType<RalnoVan.Controller.PlayFileCommand>(s_player.ItsCurrentCommand);
				Click(control, "fastButton");
				Assert.IsType<RalnoVan.Controller.FastForwardCommand>(s_player.ItsCurrentCommand);
				Click(control, "pauseButton");
				Assert.IsType<RalnoVan.Controller.PauseCommand>(s_player.ItsCurrentCommand);

				Assert.True(WaitFor(() => (bool)typeof(RalnoVan.View.PlaybackControl).GetField("canClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(control)));
				DateTime head = s_window.ItsHeadTime;   // T0+10 s, unless a tick fell between the play and pause clicks
				Click(control, "IncreaseTimeButton");
				Assert.True(WaitFor(() => s_window.ItsTimeSpan == TimeSpan.FromSeconds(30)));
				Assert.Equal("30 seconds", control.Controls.Find("TimeSpanLabel", true)[0].Text);
				Assert.Equal(head, s_window.ItsHeadTime);
				Assert.True(WaitFor(() => s_window.GetSweepCollectionClone().Count == 11), "sweeps " + s_window.ItsSweepCount);
			}
		}

		/// <summary>
		/// The oldest playback control's Auto box (026 View.PlaybackControl): ticking it puts the window the kernel
		/// gives in auto mode and takes the span buttons away; unticking it gives them back.
		/// </summary>
		[Fact]
		public void ThePlaybackControlsAutoBoxSetsTheWindowsAutoModeAndTheSpanButtons()
		{
			bool wasAuto = s_window.AutoMode;
			try
			{
				using (var control = new RalnoVan.View.PlaybackControl { ClickTimerInterval = 100 })
				{
					var auto = (System.Windows.Forms.CheckBox)control.Controls.Find("autoTimeSpanCheckBox", true)[0];
					System.Windows.Forms.Control longer = control.Controls.Find("IncreaseTimeButton", true)[0];
					System.Windows.Forms.Control shorter = control.Controls.Find("DecreaseTimeButton", true)[0];

					auto.Checked = true;
					Assert.True(s_window.AutoMode);
					Assert.False(longer.Enabled);
					Assert.False(shorter.Enabled);

					auto.Checked = false;
					Assert.False(s_window.AutoMode);
					Assert.True(longer.Enabled);
					Assert.True(shorter.Enabled);
				}
			}
			finally
			{
				s_window.AutoMode = wasAuto;
			}
		}

		/// <summary>
		/// The oldest playback waterfall (026 View.PlaybackWaterfallView) maps its graph onto the recorded sweeps of
		/// the oldest sweep collection (time runs up the graph: T0 at the bottom, T0+19 s at the top), and a double-click
		/// on the graph moves the kernel's player head, and so the kernel's window, to the time under the mouse, keeping
		/// the window's span. (Its paint goes through 082's ViewContext, whose colour-scheme field is a type with WPF
		/// brushes: Mono draws it only until another test has loaded that type, so the graph is laid out as its paint
		/// lays it out, without the paint.)
		/// </summary>
		[Fact]
		public void ADoubleClickOnThePlaybackWaterfallMovesThePlayersHeadToTheTimeUnderTheMouse()
		{
			const int configId = 9371;
			var sweeps = RalnoVan.WiSpy.IncomingSweepCollection.Instance;
			var model = new RalnoVan.WiSpy.DeviceModel
			{
				MyHardwareVersion = RalnoVan.WiSpy.Enums.HardwareVersion.WiSpyDBx, MyStartingFrequencyKhz = 2400000,
				MyFrequencyResolutionHz = 1000000, MyReadingsPerSweep = 3, MyAmplitudeResolutionDbm = 0.5f,
				MyAmplitudeOffsetDbm = -134.5f, MyRssiMax = 255
			};
			model.InitializeLookupTables();
			var recorded = new TimeCappedList<RalnoVan.Model.SweepData>();
			for (int i = 0; i < 20; i++)
				recorded.Add(new RalnoVan.Model.SweepData(new byte[] { 100, 150, 200 }, T0.AddSeconds(i)));
			sweeps.SettingsToDeviceModelsDict[configId] = model;
			sweeps.SettingsToSweepsDict[configId] = recorded;
			Assert.True(sweeps.ActivateConfigId(configId));
			try
			{
				s_player.UpdateDataWindowTimesImmediate(T0.AddSeconds(10), TimeSpan.FromSeconds(4));
				Assert.True(WaitFor(() => s_window.ItsHeadTime == T0.AddSeconds(10) && s_player.ItsCurrentCommand is RalnoVan.Controller.PauseCommand));

				using (var view = new RalnoVan.View.PlaybackWaterfallView { Size = new System.Drawing.Size(200, 395), Padding = new System.Windows.Forms.Padding(5, 5, 10, 10) })
				using (var bitmap = new System.Drawing.Bitmap(200, 395))
				using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
				{
					const System.Reflection.BindingFlags member = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
					var rect = (System.Drawing.Rectangle)typeof(RalnoVan.View.PlaybackWaterfallView).GetMethod("CalculateGraphRect", member)
						.Invoke(view, new object[] { graphics, 200, 395, true });
					typeof(RalnoVan.View.SpectrumAnalyzerView).GetProperty("MyGraphRect", member).SetValue(view, rect);
					// The graph is 380 px high from y 5 (the playback unit's padding): 20 px a second of the 19 s recorded.
					Assert.Equal(5, rect.Top);
					Assert.Equal(380, rect.Height);

					typeof(System.Windows.Forms.Control).GetMethod("OnMouseDoubleClick", member)
						.Invoke(view, new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 2, 150, 385 - 280, 0) });
				}

				Assert.True(WaitFor(() => Math.Abs((s_window.ItsHeadTime - T0.AddSeconds(14)).TotalMilliseconds) < 100));
				Assert.Equal(TimeSpan.FromSeconds(4), s_window.ItsTimeSpan);
			}
			finally
			{
				sweeps.FullClear();
			}
		}

		private static void Click(System.Windows.Forms.Control control, string buttonName)
		{
			var button = (System.Windows.Forms.Button)control.Controls.Find(buttonName, true)[0];
			typeof(System.Windows.Forms.Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
				.Invoke(button, new object[] { EventArgs.Empty });
		}

		/// <summary>
		/// A rewind moves the window's head back with its sweeps; one past the recording's start stops both at the
		/// start, where the sweep window stops.
		/// </summary>
		[Fact]
		public void ARewindPastTheRecordingsStartStopsTheWindowsHeadWithItsSweepsAtTheStart()
		{
			s_window.Reconfigure();
			s_player.UpdateDataWindowTimesImmediate(T0.AddSeconds(10), TimeSpan.FromSeconds(4));
			Assert.True(WaitFor(() => s_window.ItsHeadTime == T0.AddSeconds(10) && s_player.ItsCurrentCommand is RalnoVan.Controller.PauseCommand));

			s_window.Rewind(TimeSpan.FromSeconds(3));
			Assert.Equal(T0.AddSeconds(7), s_window.ItsHeadTime);
			Assert.Equal(new[] { 3, 4, 5, 6, 7 }, s_window.GetSweepCollectionClone().Select(sweep => sweep[0] - 100));

			s_window.Rewind(TimeSpan.FromSeconds(60));
			Assert.Equal(T0.AddMilliseconds(1), s_window.ItsHeadTime);
			Assert.Equal(new[] { 0 }, s_window.GetSweepCollectionClone().Select(sweep => sweep[0] - 100));
		}

		/// <summary>
		/// A sweep logged into the live session just after it was made active: the store's count is the session's
		/// stored count, its earlier sweeps included, and its span runs from the first sweep to the one logged.
		/// </summary>
		[Fact]
		public void ASweepLoggedAfterActivationLeavesTheSessionsCountAndSpanWhole()
		{
			s_store.LogSweepDataForSessionId(new[] { new SweepData(new byte[] { 120, 150, 200 }, T0.AddSeconds(20)) }, SessionId);

			long stored;
			using (var connection = new SQLiteConnection("Data Source=" + s_store.ItsLiveDatabase + ";Version=3;"))
			using (var command = new SQLiteCommand("SELECT count(*) FROM WiSpy", connection))
			{
				connection.Open();
				stored = (long)command.ExecuteScalar();
			}
			Assert.Equal(stored, s_store.SweepCount);
			Assert.Equal(TimeSpan.FromSeconds(20), s_store.ItsSweepTimeSpan);
		}

		[Fact]
		public void SweepsLoggedTogetherAreReadBackWithTheirSession()
		{
			s_store.LogSweepDataForSessionId(new[]
			{
				new SweepData(new byte[] { 121, 150, 200 }, T0.AddSeconds(20)),
				new SweepData(new byte[] { 122, 150, 200 }, T0.AddSeconds(21))
			}, SessionId);

			Assert.Equal(new[] { 121, 122 },
				s_store.GetSweepDataBetweenTimes(T0.AddSeconds(20), T0.AddSeconds(21)).Select(sweep => (int)sweep[0]).OrderBy(b => b));
		}

		[Fact]
		public void ASessionsSweepsAreReadWithTheirTimeAndBytes()
		{
			var sweeps = new RalnoVan.Model.Recording.RecordingDatabaseManager().GetSweepsForSession(s_store.ItsLiveDatabase, SessionId);

			Assert.Equal(20, sweeps.Count);
			Assert.Equal(T0, sweeps[0].ItsTimestamp);
			Assert.Equal(new byte[] { 100, 150, 200 }, sweeps[0].ToArray());
		}

		[Fact]
		public void TheSweepsBeforeATimeAreTheNearestOnesOldestFirst()
		{
			Assert.Equal(new[] { 8, 9, 10 }, s_store.GetLimitedSweepDataBeforeTime(T0.AddSeconds(10), 3).Select(sweep => sweep[0] - 100));
		}

		[Fact]
		public void TheDensityProcessorCountsTheReadingsOfTheWindowTheCommandsMoved()
		{
			// The figures of the density, seismic and standard-deviation views come from this processor over the window
			// (the views themselves load WPF types, which Mono has not).
			var processor = new RalnoVan.DataProcessor.DensityDataProcessor(s_store, s_window);
			var counts = new List<int[]>();
			processor.NewDensityDataEvent.ItsEvent += (sender, e) =>
			{
				int[,] map = e.ItsDensityMapDefinition.ItsRawDensityMap;
				lock (counts) counts.Add(new[] { map[1, 150], map[2, 200], map[2, 150], s_window.ItsSweepCount });
			};

			s_player.UpdateDataWindowTimesImmediate(T0.AddSeconds(4), TimeSpan.FromSeconds(4));

			Assert.True(WaitFor(() => { lock (counts) return counts.Count > 0; }));
			int[] last;
			lock (counts) last = counts[counts.Count - 1];
			Assert.Equal(5, last[3]);
			Assert.Equal(new[] { 5, 5, 0 }, last.Take(3));
			processor.Dispose();
		}

		/// <summary>
		/// The oldest time-course graph (026 View.NetworkGraphUnit) over the networks table's rows: one line a network,
		/// keyed by its radio MAC address, named by its SSID, with a point for each RSSI reading its access point holds,
		/// and the graph's head and span put on the window the kernel gives.
		/// </summary>
		[Fact]
		public void TheOldestNetworkGraphDrawsALinePerRowFromItsReadingsOnTheWindowsTimes()
		{
			s_player.UpdateDataWindowTimesImmediate(T0.AddSeconds(10), TimeSpan.FromSeconds(4));
			Assert.True(WaitFor(() => s_window.ItsHeadTime == T0.AddSeconds(10) && s_player.ItsCurrentCommand is RalnoVan.Controller.PauseCommand));

			var raw = new RalnoVan.WiFi.Models.RawNetworkData(2437, 6, false)
			{
				ItsBssid = new RalnoVan.WiFi.Models.MacAddress("00:11:22:33:44:50"), ItsSsid = "Office", ItsRssi = -55, ItsTimestamp = T0.AddSeconds(8)
			};
			var ap = new RalnoVan.WiFi.Models.AccessPoint(raw);
			ap.UpdateHistoricalData(new RalnoVan.WiFi.Models.RawNetworkData(2437, 6, false)
			{
				ItsBssid = raw.ItsBssid, ItsSsid = "Office", ItsRssi = -61, ItsTimestamp = T0.AddSeconds(9)
			});
			var rows = new RalnoVan.View.SortableBindingList<RalnoVan.View.WifiTableRow>
			{
				new RalnoVan.View.WifiTableRow(new RalnoVan.WiFi.Models.RadioGroup(ap.ItsBssid, new[] { ap })) { ItsGraphFlag = true }
			};

			using (var unit = new RalnoVan.View.NetworkGraphUnit())
			{
				unit.MyWifiTableData = rows;

				var graph = (RalnoVan.View.TimeCourseGraph)typeof(RalnoVan.View.NetworkGraphUnit)
					.GetProperty("MyGraph2D", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(unit);
				var line = graph.MyLines.Values.Single();
				Assert.Same(line, graph[(long)rows[0].ItsRadioMacUlong]);
				Assert.Equal("Office", line.MyName);
				Assert.True(line.MyVisibleFlag);
				Assert.Equal(new[] { -55f, -61f }, line.MyPointsList.Select(p => p.MyMagnitude));
				Assert.Equal(new[] { T0.AddSeconds(8), T0.AddSeconds(9) }, line.MyPointsList.Select(p => p.MyTimestamp));
				Assert.Equal(T0.AddSeconds(10), graph.MyHeadTime);
				Assert.Equal(TimeSpan.FromSeconds(4), graph.MyTimeSpan);
				unit.Close();
			}
		}

		/// <summary>
		/// The oldest time-course graph's legend (026 View.NetworksLegend, filled by NetworkGraphUnit with the graph's
		/// lines): once painted, the pointer on a network's entry marks that network's line selected, so the graph
		/// highlights it, and the pointer off the entries clears the mark.
		/// </summary>
		[Fact]
		public void ThePointerOnALegendEntryOfTheOldestNetworkGraphSelectsThatNetworksLine()
		{
			s_player.UpdateDataWindowTimesImmediate(T0.AddSeconds(10), TimeSpan.FromSeconds(4));
			Assert.True(WaitFor(() => s_window.ItsHeadTime == T0.AddSeconds(10) && s_player.ItsCurrentCommand is RalnoVan.Controller.PauseCommand));

			var raw = new RalnoVan.WiFi.Models.RawNetworkData(2437, 6, false)
			{
				ItsBssid = new RalnoVan.WiFi.Models.MacAddress("00:11:22:33:44:51"), ItsSsid = "Lobby", ItsRssi = -58, ItsTimestamp = T0.AddSeconds(8)
			};
			var rows = new RalnoVan.View.SortableBindingList<RalnoVan.View.WifiTableRow>
			{
				new RalnoVan.View.WifiTableRow(new RalnoVan.WiFi.Models.RadioGroup(raw.ItsBssid, new[] { new RalnoVan.WiFi.Models.AccessPoint(raw) })) { ItsGraphFlag = true }
			};
			const System.Reflection.BindingFlags member = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;

			using (var unit = new RalnoVan.View.NetworkGraphUnit())
			using (var bitmap = new System.Drawing.Bitmap(120, 200))
			using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
			{
				unit.MyWifiTableData = rows;
				var legend = (RalnoVan.View.NetworksLegend)unit.Controls.Find("MyLegendPanel", true)[0];
				var line = legend.MyNetworkDataList.Single();
				Assert.Equal("Lobby", line.MyName);

				typeof(System.Windows.Forms.Control).GetMethod("OnPaint", member)
					.Invoke(legend, new object[] { new System.Windows.Forms.PaintEventArgs(graphics, new System.Drawing.Rectangle(0, 0, 120, 200)) });
				// The first entry's row starts 20 px down.
				typeof(System.Windows.Forms.Control).GetMethod("OnMouseMove", member)
					.Invoke(legend, new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, 8, 25, 0) });
				Assert.True(line.MySelectedFlag);

				typeof(System.Windows.Forms.Control).GetMethod("OnMouseMove", member)
					.Invoke(legend, new object[] { new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.None, 0, 8, 190, 0) });
				Assert.False(line.MySelectedFlag);
				unit.Close();
			}
		}

		/// <summary>
		/// The older classifier controller's work (026 Controller.DeviceClassification.ClassifierController, which the
		/// oldest view collection creates; it holds a density view, whose WPF types Mono cannot load, so its steps are
		/// run here as it runs them): on a span change it outlines the kernel's window's sweeps (one outline step a
		/// step of its density map, on the device's noise floor), and a user signature is captured from the outline of
		/// the sweep's three readings (the six-argument signature, joined to the newer one): three steps wide, centred
		/// on the frequency of the peak among them, its line shifted to start at zero.
		/// </summary>
		[Fact]
		public void TheOlderClassifierControllersOutlineOfTheWindowsSweepsGivesAUserSignature()
		{
			const int configId = 9372;
			var sweeps = RalnoVan.Model.IncomingSweepCollection.Instance;
			sweeps.SettingsToDeviceModelsDict[configId] = new RalnoVan.Model.DeviceModel
			{
				MyStartingFrequencyKhz = 2400000, MyFrequencyResolutionHz = 1000000, MyReadingsPerSweep = 3,
				MyAmplitudeResolutionDbm = 0.5f, MyAmplitudeOffsetDbm = -134.5f, MyRssiMax = 255, MyExpectedNoiseFloorRssi = 20
			};
			sweeps.SettingsToSweepsDict[configId] = new List<RalnoVan.Model.SweepData>();
			sweeps.ActivateConfigId(configId);
			try
			{
				s_player.UpdateDataWindowTimesImmediate(T0.AddSeconds(10), TimeSpan.FromSeconds(4));
				Assert.True(WaitFor(() => s_window.ItsHeadTime == T0.AddSeconds(10) && s_player.ItsCurrentCommand is RalnoVan.Controller.PauseCommand));

				var classifySweeps = new RalnoVan.Controller.DeviceClassification.ClassifySweepCollection { MyMaxSweeps = 100 };
				classifySweeps.AddSweeps(MiddleDataWindow.Instance.GetSweepCollectionClone());
				var outline = new RalnoVan.Controller.DensityOutlineCreator { MyNoiseFloor = sweeps.MyDeviceModel.MyExpectedNoiseFloorRssi };
				outline.CalculateOutline(classifySweeps.MyNormalizedDensityMap);
				Assert.Equal(classifySweeps.MyNormalizedDensityMap.GetLength(0), outline.MyAmplitudes.Count);

				var amplitudes = (float[])outline.MyAmplitudes.Clone();
				var signature = new RalnoVan.Controller.DeviceClassification.ClassifierSignature("Mine",
					RalnoVan.Controller.DeviceClassification.ClassifierSignatureCategory.Other, amplitudes, (float[])outline.MyDensities.Clone(), 0, 2);

				Assert.Equal("Mine", signature.MyName);
				Assert.True(signature.IsUserDefined);
				Assert.Equal(3, signature.MyWidth);
				Assert.Equal(2400f + Array.IndexOf(amplitudes, amplitudes.Take(3).Max()), signature.MyCenterFreqArray.Single());
				Assert.Equal(0f, signature.MySignatureAmplitudeLine.Min());
			}
			finally
			{
				sweeps.FullClear();
			}
		}

		/// <summary>
		/// The oldest Wi-Fi adapter toolstrip (026 NetworkInterfaceSelectorToolstrip) on this player: it starts the oldest
		/// network manager over the player's window, lists the adapters the WLAN client reports and hands the first to the
		/// scanner. No scan is started (the oldest database handler asks the oldest device manager, whose HID monitor needs
		/// Windows' hid.dll, on every read), so the auto-start setting is off here.
		/// </summary>
		[Fact]
		public void TheOldestAdapterToolstripListsTheAttachedAdapterAndSelectsIt()
		{
			var adapter = new ManagedWifi.WlanInterface(Guid.NewGuid(), "toolstrip adapter");
			ManagedWifi.WlanClient.Attach(adapter);
			object settings = typeof(RalnoVan.View.NetworkInterfaceSelectorToolstrip).Assembly.GetType("RalnoVan.Properties.Settings")
				.GetProperty("Default").GetValue(null);
			System.Reflection.PropertyInfo autoStart = settings.GetType().GetProperty("AutoStartWiFi");
			object wasAutoStart = autoStart.GetValue(settings);
			autoStart.SetValue(settings, false);
			var manager = RalnoVan.Model.WiFi.NetworkManager.Instance;
			var toolstrip = new RalnoVan.View.NetworkInterfaceSelectorToolstrip();
			manager.MyNetworkInterfaceSelectorToolstrip = toolstrip;
			try
			{
				toolstrip.Initialize();

				Assert.True(manager.IsInitialized);
				var dropDown = ((System.Windows.Forms.ToolStrip)toolstrip.Controls[0]).Items
					.OfType<System.Windows.Forms.ToolStripDropDownButton>().Single();
				Assert.Equal(new[] { "toolstrip adapter" }, dropDown.DropDownItems.Cast<System.Windows.Forms.ToolStripItem>().Select(i => i.Text));
				Assert.Equal("toolstrip adapter", dropDown.Text);
				Assert.Same(adapter, manager.MyNetworkDatabaseHandler.MyNetworkScanner.MyWlanInterface);
				Assert.False(manager.MyNetworkDatabaseHandler.MyNetworkScanner.IsScanning);
			}
			finally
			{
				toolstrip.Dispose();
				manager.MyNetworkInterfaceSelectorToolstrip = null;
				ManagedWifi.WlanClient.Detach(adapter);
				autoStart.SetValue(settings, wasAutoStart);
			}
		}

		/// <summary>
		/// The oldest Wi-Fi adapter toolstrip, closed with the window that holds it (the window disposes its controls):
		/// an adapter plugged in afterwards no longer reaches the closed toolstrip.
		/// </summary>
		[Fact]
		public void TheOldestAdapterToolstripClosedWithItsWindowNoLongerFollowsTheAdapters()
		{
			var adapter = new ManagedWifi.WlanInterface(Guid.NewGuid(), "toolstrip adapter");
			var later = new ManagedWifi.WlanInterface(Guid.NewGuid(), "later adapter");
			ManagedWifi.WlanClient.Attach(adapter);
			object settings = typeof(RalnoVan.View.NetworkInterfaceSelectorToolstrip).Assembly.GetType("RalnoVan.Properties.Settings")
				.GetProperty("Default").GetValue(null);
			System.Reflection.PropertyInfo autoStart = settings.GetType().GetProperty("AutoStartWiFi");
			object wasAutoStart = autoStart.GetValue(settings);
			autoStart.SetValue(settings, false);
			var manager = RalnoVan.Model.WiFi.NetworkManager.Instance;
			var window = new System.Windows.Forms.Panel();
			var toolstrip = new RalnoVan.View.NetworkInterfaceSelectorToolstrip();
			window.Controls.Add(toolstrip);
			manager.MyNetworkInterfaceSelectorToolstrip = toolstrip;
			try
			{
				toolstrip.Initialize();
				var dropDown = ((System.Windows.Forms.ToolStrip)toolstrip.Controls[0]).Items
					.OfType<System.Windows.Forms.ToolStripDropDownButton>().Single();
				Assert.Equal(new[] { "toolstrip adapter" }, dropDown.DropDownItems.Cast<System.Windows.Forms.ToolStripItem>().Select(i => i.Text));

				window.Dispose();
				ManagedWifi.WlanClient.Attach(later);

				Assert.True(toolstrip.IsDisposed);
				Assert.Equal(new[] { "toolstrip adapter" }, dropDown.DropDownItems.Cast<System.Windows.Forms.ToolStripItem>().Select(i => i.Text));
			}
			finally
			{
				window.Dispose();
				toolstrip.Dispose();
				manager.MyNetworkInterfaceSelectorToolstrip = null;
				ManagedWifi.WlanClient.Detach(later);
				ManagedWifi.WlanClient.Detach(adapter);
				autoStart.SetValue(settings, wasAutoStart);
			}
		}
	}
}
