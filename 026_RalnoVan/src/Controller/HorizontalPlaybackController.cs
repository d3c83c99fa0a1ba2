/*
 * Keeps the head and tail markers of a horizontal play track bar in step with recorded sweep data,
 * and turns mouse drags and double-clicks on the bar into new data-window head times and time
 * spans. Data events recompute marker pixels from times, marshalling to the UI thread when needed.
 * Mouse handlers set drag flags on mouse-down, move the markers on mouse-move, and on mouse-up
 * convert marker pixels back to times for the data player. While set, HeadIsChanging,
 * TailIsChanging and ItsTimeSpanIsChanged stop recomputation from overwriting dragged markers.
 * Handlers are attached during construction and detached by Dispose.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RalnoVan.Diagnostics;
using RalnoVan.Model;
using RalnoVan.Model.TimeWindow;
using RalnoVan.Settings;
using RalnoVan.View;
using RalnoVan.WiSpy;
using RalnoVan.Wifi;
using Ninject;

namespace RalnoVan.Controller
{
	public partial class HorizontalPlaybackController : IDisposable
	{
		#region Fields

		/// <summary>
		/// Serialises marker recomputation in the data callbacks with the resets done by mouse
		/// handling; Monitor locks are reentrant, so ResetUpdateTimeValues can take it again while
		/// OnMouseUp already holds it.
		/// </summary>
		private readonly object _syncObj = new object();

        private DataPlayer itsDataPlayer;
		private DataStore itsDataStore;
		private DataWindow itsDataWindow;
        /// <summary>
        /// Backing field of HeadIsChanging; it is set by a mouse-down on the head or the time frame
        /// and stays set until ResetTimeFlags.
        /// </summary>
        private bool itsIsBeingDragged;

		private HorizontalPlaybackUserControl itsHorizontalPlaybackUserControl;
		/// <summary>
		/// Set by every ResetUpdateTimeValues and cleared only when the data window reports a
		/// change; while it is true the tail position is not recomputed and drag offsets are not
		/// applied to it.
		/// </summary>
		private bool itsTimeSpanIsChanged;
		private Logger itsLogger;

		/// <summary>
		/// Last location seen by OnMouseMove; while a drag is active, the position getters add its
		/// X distance from ItsMouseDownX.
		/// </summary>
		private Point itsCurrentMousePosition;
		private PlaybackController itsPlaybackController;
        private bool itsTailIsChanging;
		#endregion

		#region Construction

		public HorizontalPlaybackController(DataPlayer dataPlayer, DataStore dataStore, DataWindow dataWindow,
					PlaybackController playbackController, HorizontalPlaybackUserControl horizontalPlaybackControl)
		{
            ItsDataPlayer = dataPlayer;
			ItsDataStore = dataStore;
			ItsDataWindow = dataWindow;
			ItsPlaybackController = playbackController;
			ItsHorizontalPlaybackUserControl = horizontalPlaybackControl;

			ItsLogger = new Logger(this);
			// Runs last because it needs every field above and subscribes to their events.
			Initialize();
		}

		#endregion

		#region Properties

		private DataPlayer ItsDataPlayer
		{
			get
			{
				return itsDataPlayer;
			}
			set
			{
				itsDataPlayer = value;
			}
		}

		private DataStore ItsDataStore
		{
			get
			{
				return itsDataStore;
			}
			set
			{
				itsDataStore = value;
			}
		}

		private DataWindow ItsDataWindow
		{
			get
			{
				return itsDataWindow;
			}
			set
			{
				itsDataWindow = value;
			}
		}

        private bool HeadIsChanging
        {
            get
            {
                return this.itsIsBeingDragged;
            }
            set
            {
                this.itsIsBeingDragged = value;
            }
        }

		public HorizontalPlaybackUserControl ItsHorizontalPlaybackUserControl
		{
			get
			{
				return itsHorizontalPlaybackUserControl;
			}
			set
			{
				itsHorizontalPlaybackUserControl = value;
			}
		}

		private bool ItsTimeSpanIsChanged
		{
			get
			{
				return itsTimeSpanIsChanged;
			}
			set
			{
				itsTimeSpanIsChanged = value;
			}
		}

		private Logger ItsLogger
		{
			get
			{
				return itsLogger;
			}
			set
			{
				itsLogger = value;
			}
		}

		private Point ItsCurrentMousePosition
		{
			get
			{
				return itsCurrentMousePosition;
			}
			set
			{
				itsCurrentMousePosition = value;
			}
		}

		public PlaybackController ItsPlaybackController
		{
			get
			{
				return itsPlaybackController;
			}
			set
			{
				itsPlaybackController = value;
			}
		}

		public PlayTrackBar ItsPlayTrackBar
		{
			get
			{
				return ItsHorizontalPlaybackUserControl.ItsPlayTrackBar;
			}

		}

        private bool TailIsChanging
        {
            get
            {
                return this.itsTailIsChanging;
            }
            set
            {
                this.itsTailIsChanging = value;
            }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Only detaches the handlers, so the bar and data sources stop calling into this instance.
        /// </summary>
        public void Dispose()
        {
            RemoveEventHandlers();
        }

		#endregion

		#region Methods

		/// <summary>
		/// Refresh the UI
		/// </summary>
		public void Reconfigure()
		{
			// Re-reads the global time span setting so the control shows its current value.
			ItsHorizontalPlaybackUserControl.SetTimespan(Settings.Settings.TimeSpan);
		}

		/// <summary>
		/// Head Position
		/// </summary>
		/// <returns></returns>
		private float GetCurrentHeadPosition()
		{
			//  Variant Types
			float headPosition;
            float playedTailTickPosition;
            long playedTailTick;
            float totalSweepTick;
            float percent;

			// Results are pixels inside the track bar's WorkingRect; the left edge is the
			// fallback.
			Rectangle playTrackBarRect = ItsPlayTrackBar.WorkingRect;
			headPosition = playTrackBarRect.Left;

			DateTime currentHeadTime = this.ItsDataWindow.ItsHeadTime;
			DateTime mostRecentSweepHeadTime = this.ItsDataStore.ItsSweepHeadTime;
			DateTime localTailTime = this.ItsDataStore.ItsSweepTailTime;

			// With no sweeps, no wifi data and an empty data window there is nothing to place, so
			// the head stays at the left edge.
			if (ItsDataStore.SweepCount == 0
				&& ItsDataStore.WifiCount == 0
				&& ItsDataWindow.ItsDataCount <= 0)
			{
				return headPosition;
			}
				
			// Have data been played? (timespan played > 0)
			if (mostRecentSweepHeadTime - currentHeadTime > TimeSpan.FromSeconds(2))
			{
				// Played tail, measured in ticks from the first point. Range = [0, N]
				playedTailTick = localTailTime.Ticks;
                playedTailTickPosition = currentHeadTime.Ticks - playedTailTick;

				// Total sweep / data store duration, measured in ticks from the first point. Range = [0, N]
				totalSweepTick = mostRecentSweepHeadTime.Ticks - playedTailTick;

                // Computed before the sign check but only used when both parts are positive;
                // otherwise the head stays at the left edge.
                percent = playedTailTickPosition / totalSweepTick;

                // Only calculate headPosition if the numerator and denominator are using the same offset
                if (playedTailTickPosition > 0 && totalSweepTick > 0)
                {
                    // Example: store tail at T, store head at T+100s, window head at T+40s gives
                    // 40/100 = 0.4; with Left 10 and Width 200 the head lands at 10 + 80 = 90.
                    headPosition = playTrackBarRect.Left + (percent * ItsPlayTrackBar.WorkingRect.Width);
                }
			}
				// We don't know what we played.
			else
			{
				headPosition = ItsPlayTrackBar.WorkingRect.Right;
			}

            // This entire expression is for tracking the mouse position when the
            // user is dragging the control and not yet using Play are Pause
            if (HeadIsChanging)
            {
                // Shifts the data-derived position by the drag distance so the marker follows the
                // cursor before any new time is committed.
                headPosition += itsCurrentMousePosition.X - ItsPlayTrackBar.ItsMouseDownX;
            }
			return headPosition;
		}

		/// <summary>
		/// Record long times
		/// </summary>
		/// <returns></returns>
		private float GetCurrentTailPosition()
		{
			// Variant Types
            float tailPosition;
            float playedHeadTickPosition;
            long playedHeadTick;
            long playedTailTick;
            float playedTickSpan;

			// Initialize Values
			Rectangle playTrackBarRect = ItsPlayTrackBar.WorkingRect;
			tailPosition = playTrackBarRect.Left;
			
			// Skipped in the designer and when there is no data at all, leaving the tail at the
			// left edge.
			if (!ItsPlayTrackBar.IsDesignerHosted
				&& !(ItsDataStore.SweepCount == 0
				&& ItsDataStore.WifiCount == 0
				&& ItsDataWindow.ItsDataCount <= 0))
			{
				// Played head, measured in ticks from the first point. Range = [0, N]
				playedHeadTick = ItsDataWindow.ItsHeadTime.Ticks - ItsDataWindow.ItsTimeSpan.Ticks;
				// The window's earliest time (head minus span), measured from the store's oldest
				// sweep.
				playedHeadTickPosition = playedHeadTick - ItsDataStore.ItsSweepTailTime.Ticks;

				// Played tail, measured in ticks from the first point. Range = [0, N]
                playedTailTick = ItsDataStore.ItsSweepHeadTime.Ticks;

				// Total sweep duration, measured in ticks from the first point. Range = [0, N]
				playedTickSpan = playedTailTick - ItsDataStore.ItsSweepTailTime.Ticks;

				// Have data been played?
				if (playedTickSpan > 0)
				{
					playTrackBarRect = ItsPlayTrackBar.WorkingRect;
					// Example: store span 100s, window head at 40s and span 10s gives a tail
					// offset of 30s, so 0.3 of width 200 puts the tail 60 pixels right of Left.
					tailPosition = playTrackBarRect.Left + ((playedHeadTickPosition / playedTickSpan) * ItsPlayTrackBar.WorkingRect.Width);
				}
			}

			// After a time span reset the tail is not shifted by the mouse until the data window
			// reports a change.
			if (!ItsTimeSpanIsChanged)
			{
				if (HeadIsChanging || TailIsChanging)
				{
					tailPosition += itsCurrentMousePosition.X - ItsPlayTrackBar.ItsMouseDownX;
				}
			}

			// Clamps to the working rectangle, because an offset or drag can fall outside the
			// recorded range.
			if (tailPosition < ItsPlayTrackBar.WorkingRect.Left)
			{
				playTrackBarRect = ItsPlayTrackBar.WorkingRect;
				tailPosition = playTrackBarRect.Left;
			}

			if (tailPosition > ItsPlayTrackBar.WorkingRect.Right)
			{
				tailPosition = ItsPlayTrackBar.WorkingRect.Right;
			}

			return tailPosition;
		}

		/// <summary>
		/// Fires for each incoming sweep and updates both time labels and the markers.
		/// </summary>
		private void ReadSweepDataCallback(object sender, IncomingDataEventArgs<SweepData> e)
		{
			// if something happened to wispy, the data may be bunk.
			// don't allow that to affect the session
			if (e.ItsSessionTag != ItsDataStore.ItsSessionTag)
			{
				return;
			}

			if (ItsHorizontalPlaybackUserControl.InvokeRequired)
			{
				try
				{
					// Re-enters this same method on the UI thread, where the else branch does the
					// work.
					ItsHorizontalPlaybackUserControl.Invoke((ReadSweepDataDynamicCalss)ReadSweepDataCallback, sender, e);
				}
				catch (Exception ex)
				{
					// Failures while marshalling are only logged; the next sweep refreshes the
					// display again.
					ItsLogger.Warn(ex.ToString());
					ItsLogger.Info("This error occured while attempting to refresh the GUI, likely during a fast" +
									"playback.  This error can probably be disregarded.");
				}
			}
			else
			{
				lock (_syncObj)
				{
					ItsHorizontalPlaybackUserControl.UpdateTimeLabels(ItsDataStore.ItsSweepHeadTime.ToLongTimeString(),
						ItsDataStore.ItsSweepTailTime.ToLongTimeString());
					RecalculateHeadPosition();

					ItsPlayTrackBar.Invalidate();
				}
			}
		}

		/// <summary>
		/// Signals that the data window has settled after a change.
		/// </summary>
		private void ReadDataStoreChangedEvent(object sender, DataWindowAlteredEventArgs e)
		{
			if (e.ItsSessionTag != ItsDataStore.ItsSessionTag)
			{
				return;
			}
			
			// Clearing the flag here lets tail recomputation resume once the window has settled;
			// the markers are redrawn only while the player is playing or fast-forwarding.
			ItsTimeSpanIsChanged = false;
			if (ItsDataPlayer.ItsCurrentCommand.ItsState == PlayerState.Play
				|| ItsDataPlayer.ItsCurrentCommand.ItsState == PlayerState.FastForwardPlay)
			{
				RecalculateHeadPosition();

				ItsPlayTrackBar.Invalidate();
			}
		}

		/// <summary>
		/// Same marshalling pattern as ReadSweepDataCallback, driven by changes to the data
		/// window's sweep data.
		/// </summary>
		private void ReadEventCallback(object sender, Model.TimeWindow.DataWindowDataEventArgs<SweepData> e)
		{
			// if something happened to wispy, the data may be bunk.
			// don't allow that to affect the session
			if (e.ItsSessionTag != ItsDataStore.ItsSessionTag)
			{
				return;
			}

			if (ItsHorizontalPlaybackUserControl.InvokeRequired)
			{
				try
				{
					ItsHorizontalPlaybackUserControl.Invoke((ReadEventCallbackDynamicClass)ReadEventCallback, sender, e);
				}
				catch (Exception ex)
				{
					ItsLogger.Warn(ex.ToString());
					ItsLogger.Info("This error occured while attempting to refresh the GUI, likely during a fast" +
									"playback.  This error can probably be disregarded.");
				}
			}
			else
			{
				lock (_syncObj)
				{
					// During a drag or a pending time span change, markers and labels are left
					// alone so live data can't snap them back; the bar is still repainted.
					if (!HeadIsChanging && !TailIsChanging && !ItsTimeSpanIsChanged)
					{
						RecalculateHeadPosition();
						ItsHorizontalPlaybackUserControl.UpdateTimeLabels(ItsDataStore.ItsSweepHeadTime.ToLongTimeString(),
												ItsDataStore.ItsSweepTailTime.ToLongTimeString());
					}

					ItsPlayTrackBar.Invalidate();
				}
			}
		}

		/// <summary>
		/// Returns the current window head unless a drag or time span change is active, in which
		/// case the head marker's pixel is converted to a time.
		/// </summary>
		private DateTime GetNewHeadTimeFromPositionInPlayTrackBar()
		{
			DateTime headTime = this.ItsDataWindow.ItsHeadTime;

            if (this.HeadIsChanging || this.TailIsChanging || this.itsTimeSpanIsChanged)
			{
				// we don't want the Head and Tail to go past where we have actually recorded
				headTime = GetTimeFromPosition(ItsHorizontalPlaybackUserControl.ItsPlayTrackBar.ItsHeadPosition);
			}

			return headTime;
		}

		private DateTime GetNewTailTimeFromPositionInPlayTrackBar()
		{
			// The tail is clamped to the oldest recorded sweep, so the window never starts before
			// recorded data.
			DateTime tailTime = GetTimeFromPosition(ItsHorizontalPlaybackUserControl.ItsPlayTrackBar.ItsTailPosition);

			// we don't want the Head and Tail to go past where we have actually recorded
			if (tailTime < ItsDataStore.ItsSweepTailTime)
			{
				tailTime = ItsDataStore.ItsSweepTailTime;
			}

			return tailTime;
		}

		private void Initialize()
		{
			// The playback controller needs this user control assigned before its own Initialize
			// runs.
			ItsPlaybackController.ItsPlaybackUserControl = ItsHorizontalPlaybackUserControl;
			ItsPlaybackController.Initialize();

			ItsHorizontalPlaybackUserControl.SetTimespan(Settings.Settings.TimeSpan);
			AddEventHandlers();
		}

		/// <summary>
		/// Moves the window so that its head lands on the clicked time while keeping its current
		/// span.
		/// </summary>
		private void OnMouseDoubleClick(object sender, MouseEventArgs e)
		{
			// A minimum head time means no data window exists yet.
			if (ItsDataWindow.ItsHeadTime == DateTime.MinValue) return;
			
			DateTime ItsTime = GetTimeFromPosition(e.X);
			TimeSpan timeSpan = ItsDataWindow.ItsTimeSpan;
			// Clicking beyond the present clamps to now and switches the player to current data.
			if (ItsTime > DateTime.Now)
			{
				ItsTime = DateTime.Now;
                ItsDataPlayer.PlayToCurrent();
			}

			// both the Head and Tail are changing with this event
			ItsTimeSpanIsChanged = TailIsChanging = HeadIsChanging = true;

			DateTime head;
			// Subtracting from DateTime.MinValue would throw, so a minimum time is used unchanged.
			if (ItsTime > DateTime.MinValue)
			{
				head = ItsTime - timeSpan;
			}
			else
			{
				head = ItsTime;
			}

			ItsPlayTrackBar.ItsHeadPosition = e.X;
			// The earlier edge (click time minus span) becomes the tail marker's pixel.
			ItsPlayTrackBar.ItsTailPosition = GetPositionFromTimespan(head);

			ResetUpdateTimeValues(ItsTime, head);
			// Drag flags are cleared, but ItsTimeSpanIsChanged stays set until the data window
			// reports a change.
			ResetTimeFlags();
			ItsHorizontalPlaybackUserControl.Invalidate();
		}

		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			// Checks run head, then tail, then frame, so a point over both markers grabs the head.
			if (ItsPlayTrackBar.PointIsOverHead(e.Location))
			{
				// Records the drag origin used by the position getters to offset the markers.
				ItsPlayTrackBar.ItsMouseDownX = e.Location.X;
                HeadIsChanging = true;
				ItsPlayTrackBar.Invalidate();
			}
			else if (ItsPlayTrackBar.PointIsOverTail(e.Location))
			{
				ItsPlayTrackBar.ItsMouseDownX = e.Location.X;
				TailIsChanging = true;
				ItsPlayTrackBar.Invalidate();
			}
			else if (ItsPlayTrackBar.PointIsOverTimeFrame(e.Location))
			{
				ItsPlayTrackBar.ItsMouseDownX = e.Location.X;
                // Grabbing the frame between the markers sets both flags, so the whole window
                // moves and its span is kept.
                HeadIsChanging = TailIsChanging = true;
				ItsPlayTrackBar.Invalidate();
			}
		}

		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			// set the cursor back to a default state
			Cursor newCursor = Cursors.Default;
			// Stored before any drag handling so the offsets use the newest location.
			ItsCurrentMousePosition = e.Location;
			if (ItsPlayTrackBar.PointIsOverHead(e.Location) ||
				ItsPlayTrackBar.PointIsOverTail(e.Location))
			{
				newCursor = Cursors.SizeWE;
			}
			else if (ItsPlayTrackBar.PointIsOverTimeFrame(e.Location))
			{
				newCursor = Cursors.Hand;
			}

            if (HeadIsChanging)
			{
				HandlePlayTrackBarHeadChange();
			}

            if (TailIsChanging)
			{
				HandlePlayTrackBarTailChange();
			}

            // if neither the head nor tail has been altered, yet, let's set up the cursor state
            if (!(HeadIsChanging || TailIsChanging))
			{
				ItsPlayTrackBar.Cursor = newCursor;
			}
		}

		private void OnMouseUp(object sender, MouseEventArgs e)
		{
            // A mouse-up that ends no drag changes nothing.
            if (!(TailIsChanging || HeadIsChanging))
            {
                return;
            }

			DateTime headTime;

			lock (_syncObj)
			{
				// bail out if there's no data present
				if (ItsDataWindow.ItsHeadTime == DateTime.MinValue)
				{
					return;
				}

				headTime = GetNewHeadTimeFromPositionInPlayTrackBar();
				
				if (headTime > DateTime.Now)
				{
					headTime = DateTime.Now;
					ItsDataPlayer.PlayToCurrent();
				}

				// This value holds the tail time from the tail marker, already clamped to the
				// oldest sweep.
				DateTime timeSpan = GetNewTailTimeFromPositionInPlayTrackBar();
				ResetUpdateTimeValues(headTime, timeSpan);

				ResetTimeFlags();

				ItsHorizontalPlaybackUserControl.Invalidate();
			}
		}
		
		/// <summary>
		/// Maps a time to a pixel measured back from the right edge. Example: a store span of 100s
		/// and a time 30s before the newest sweep gives 0.3, so Right - 60 for width 200; results
		/// are clamped to the rectangle.
		/// </summary>
		private float GetPositionFromTimespan(DateTime time)
		{
			Rectangle ItsPlayTrackBarRect;
            float proportionHead;
            float timePosition;

			proportionHead = (this.ItsDataStore.ItsSweepHeadTime.Ticks - (time.Ticks)) / 
								(float)(this.ItsDataStore.ItsSweepHeadTime.Ticks - this.ItsDataStore.ItsSweepTailTime.Ticks);

			ItsPlayTrackBarRect = ItsPlayTrackBar.WorkingRect;
			timePosition = ItsPlayTrackBarRect.Right - (ItsPlayTrackBar.WorkingRect.Width * proportionHead);

			if (timePosition < ItsPlayTrackBar.WorkingRect.Left)
			{
				ItsPlayTrackBarRect = ItsPlayTrackBar.WorkingRect;
				timePosition = ItsPlayTrackBarRect.Left;
			}

			if (timePosition > ItsPlayTrackBar.WorkingRect.Right)
			{
				timePosition = ItsPlayTrackBar.WorkingRect.Right;
			}

			return timePosition;
		}

		/// <summary>
		/// Updates both markers, head first, each skipped while its own flag blocks it.
		/// </summary>
		private void RecalculateHeadPosition()
		{
			this.UpdateHeadPosition();
			this.UpdateTailPosition();
		}

		/// <summary>
		/// This is used when:
		/// you're waiting to play,
		/// set the time window to be 0 - a captured tail
		/// </summary>
		private void UpdateHeadPosition()
		{
            if (!HeadIsChanging)
			{
				ItsPlayTrackBar.ItsHeadPosition = GetCurrentHeadPosition();
			}
		}

		/// <summary>
		/// This is used when:
		/// you're waiting to play,
		/// set the time window to be 0 - a captured tail
		/// </summary>
		private void UpdateTailPosition()
		{
            if (!ItsTimeSpanIsChanged)
			{
				ItsPlayTrackBar.ItsTailPosition = GetCurrentTailPosition();
			}
		}

		/// <summary>
		/// Clears only the drag flags; ItsTimeSpanIsChanged is cleared by
		/// ReadDataStoreChangedEvent.
		/// </summary>
		private void ResetTimeFlags()
		{
			itsIsBeingDragged = false;
			TailIsChanging = false;
		}

		private DateTime GetTimeFromPosition(float x)
		{
			// Scales the pixel by the store's span per pixel. Example: width 200, span 100s and x
			// 50 give 25s, so the result is the oldest sweep plus 25s.
			TimeSpan timeSpan = TimeSpan.FromTicks((long)(x * (this.ItsDataStore.ItsSweepHeadTime.Ticks - this.ItsDataStore.ItsSweepTailTime.Ticks) / ItsPlayTrackBar.WorkingRect.Width));

			// We have a zoomed out view that is showing more
			// data than we have captured
			if (timeSpan > ItsDataStore.ItsSweepTimeSpan)
			{
				timeSpan = ItsDataStore.ItsSweepTimeSpan;
			}

			// We don't have enough data recorded (yet)
			// to support this time position
			if ((ItsDataStore.ItsSweepHeadTime.Subtract(DateTime.MinValue) < timeSpan))
			{
				return DateTime.MinValue;
			}

			return ItsDataStore.ItsSweepTailTime + timeSpan;
		}

		/// <summary>
		/// Must stay in step with RemoveEventHandlers so Dispose detaches every subscription made
		/// here.
		/// </summary>
		private void AddEventHandlers()
		{
			//  Mouse Down, Up, Move, etc...
			ItsPlayTrackBar.MouseDoubleClick += OnMouseDoubleClick;
			ItsPlayTrackBar.MouseDown += OnMouseDown;
			ItsPlayTrackBar.MouseMove += OnMouseMove;
			ItsPlayTrackBar.MouseUp += OnMouseUp;

			//  Incoming Data Handlers
			ItsDataWindow.DataWindowAlteredEvent.ItsEvent += ReadDataStoreChangedEvent;
			ItsDataWindow.WispyDataAlteredEvent.ItsEvent += ReadEventCallback;
			ItsDataStore.IncomingSweepDataEvent.ItsEvent += ReadSweepDataCallback;
		}

		/// <summary>
		/// Pushes a new head time and span to the data player and the time span control.
		/// </summary>
		private void ResetUpdateTimeValues(DateTime headTime, DateTime tailTime)
		{
			TimeSpan minimumTimeSpanAllowedDuringReset;
			TimeSpan timeSpan;

			lock (_syncObj)
			{
				minimumTimeSpanAllowedDuringReset = new TimeSpan(0, 0, 10);
				timeSpan = ItsDataWindow.ItsTimeSpan;

				// When head and tail move together (frame drag or double-click), the existing span
				// is kept; otherwise it becomes head minus tail, at least 10 seconds. Example: a
				// head at 12:00:05 and a tail at 12:00:00 give 5s, which is raised to 10s.
				if (!(HeadIsChanging && TailIsChanging))
				{
					timeSpan = headTime - tailTime;
					if (timeSpan < minimumTimeSpanAllowedDuringReset)
					{
						timeSpan = minimumTimeSpanAllowedDuringReset;
					}
				}
				ItsDataPlayer.UpdateDataWindowTimesImmediate(headTime, timeSpan);
				// Holds off tail recomputation until the data window confirms the new times.
				ItsTimeSpanIsChanged = true;

				ItsPlaybackController.ItsPlaybackUserControl.SetTimespan(timeSpan);
			}
		}

		private void RemoveEventHandlers()
		{
			//  Mouse Down, Up, Move, etc...
			ItsPlayTrackBar.MouseDoubleClick -= OnMouseDoubleClick;
			ItsPlayTrackBar.MouseDown -= OnMouseDown;
			ItsPlayTrackBar.MouseMove -= OnMouseMove;
			ItsPlayTrackBar.MouseUp -= OnMouseUp;

			// Incoming Data Handlers
			ItsDataWindow.DataWindowAlteredEvent.ItsEvent -= ReadDataStoreChangedEvent;
			ItsDataWindow.WispyDataAlteredEvent.ItsEvent -= ReadEventCallback;
			ItsDataStore.IncomingSweepDataEvent.ItsEvent -= ReadSweepDataCallback;
		}

		#endregion

		#region Player Control Dymaic Classes

		/// <summary>
		/// Typed delegates let Control.Invoke take the callback methods, since Invoke accepts a
		/// Delegate rather than a method group.
		/// </summary>
		private delegate void ReadSweepDataDynamicCalss(object sender, IncomingDataEventArgs<SweepData> e);
		private delegate void ReadEventCallbackDynamicClass(object sender, Model.TimeWindow.DataWindowDataEventArgs<SweepData> e);

        #endregion

    }
}
