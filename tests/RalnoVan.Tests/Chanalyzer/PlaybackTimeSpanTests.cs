using System;
using System.Collections.Generic;
using System.Text;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.Player;
using Xunit;

namespace RalnoVan.Tests.Chanalyzer
{
	/// <summary>
	/// The playback controls' time-span buttons (026 Player PlaybackController): each press steps the
	/// span of the window DataWindowProvider holds to the next preset through the player, keeping the
	/// head time.
	/// </summary>
	public sealed class PlaybackTimeSpanTests : IDisposable
	{
		private static readonly DateTime Head = new DateTime(2026, 3, 1, 9, 30, 0);

		private readonly StickyEventAggregator _events = new StickyEventAggregator();
		private readonly SpanWindow _window = new SpanWindow();
		private readonly DataPlayer _player;
		private readonly PlaybackController _controller;

		// Only the window's head and span take part; the player's update command sets them.
		private sealed class SpanWindow : IDataWindow
		{
			public DataWindowElementCollection ItsActiveElementCollection { get; set; }
			public DataWindowElementCollection ItsInactiveElementCollection { get; set; }
			public DateTime ItsHeadTime { get; set; }
			public DateTime ItsTailTime => ItsHeadTime - ItsTimeSpan;
			public TimeSpan ItsTimeSpan { get; set; }
			public void UpdateTimes(DateTime headTime, TimeSpan span) { ItsHeadTime = headTime; ItsTimeSpan = span; }
			public void ClearData() { }
			public IEnumerable<IDataElement> GetClonedData(ISessionInfo session) => new IDataElement[0];
			public int GetDataCount(ISessionInfo itsSessionInfo) => 0;
			public void PlayDevice() { }
			public bool PlayFile(TimeSpan span) => false;
			public void Reconfigure() { }
			public void ResetTailTime() { }
			public void Rewind(DateTime headTime, TimeSpan rewindBy) { }
			public void PublishDataWindowAlteredEvent() { }
			public void ResetTail() { }
			public StringBuilder GetSweepSqlDumpOfSize(int i) => new StringBuilder();
			public void Refresh() { }
			public void Dispose() { }
		}

		public PlaybackTimeSpanTests()
		{
			DataWindowProvider.SetDataWindow(_window, DataModelType.SweepDevice);
			DataWindowProvider.ItsWifiDataWindow = new SpanWindow();
			_player = new DataPlayer(_events);
			_controller = new PlaybackController(_events, _player);
		}

		public void Dispose()
		{
			_controller.Dispose();
			_player.Dispose();
			DataWindowProvider.SetDataWindow(null, DataModelType.Unknown);
			DataWindowProvider.ItsWifiDataWindow = null;
		}

		private TimeSpan Press<TEvent>(double minutes) where TEvent : BaseEvent<EventArgs>, new()
		{
			_window.UpdateTimes(Head, TimeSpan.FromMinutes(minutes));
			_events.GetEvent<TEvent>().Publish(EventArgs.Empty);
			// The player runs the update command on its own thread once started; here it is run at once.
			_player.ItsCurrentCommand.Execute();
			Assert.Equal(Head, _window.ItsHeadTime);
			return _window.ItsTimeSpan;
		}

		[Theory]
		[InlineData(45, 30)]      // a span on a preset moves below it
		[InlineData(90, 60)]
		[InlineData(1.5, 1)]
		[InlineData(1, 0.5)]      // 30 seconds is the floor
		[InlineData(0.25, 0.5)]
		public void DecreasingStepsDownToTheNextPreset(double minutes, double expected)
		{
			Assert.Equal(TimeSpan.FromMinutes(expected), Press<DecreaseTimeSpanEvent>(minutes));
		}

		[Theory]
		[InlineData(0.25, 0.5)]
		[InlineData(0.5, 1)]      // a span on a preset moves past it
		[InlineData(30, 45)]
		[InlineData(50, 60)]
		[InlineData(90.5, 90)]    // from an hour on, the span is kept in whole minutes
		public void IncreasingStepsUpToTheNextPreset(double minutes, double expected)
		{
			Assert.Equal(TimeSpan.FromMinutes(expected), Press<IncreaseTimeSpanEvent>(minutes));
		}

		[Fact]
		public void NothingHappensBeforeAWindowIsSet()
		{
			DataWindowProvider.SetDataWindow(null, DataModelType.Unknown);
			Command before = _player.ItsCurrentCommand;
			_events.GetEvent<IncreaseTimeSpanEvent>().Publish(EventArgs.Empty);
			Assert.Same(before, _player.ItsCurrentCommand);
		}
	}
}
