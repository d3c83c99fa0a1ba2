/*
 * Keeps a draggable head/tail bracket on a waterfall view in step with the playback data window.
 * The view shows the whole recorded sweep range, newest at the top and oldest at the bottom.
 * Data-store, data-window and player events reposition the bracket and add waterfall lines and
 * density popups. A mouse drag moves the bracket; on release, the pixels are converted back to
 * times and pushed to the data player. ItsLockTimeSpanFlag then freezes the bracket until the next
 * data-window-altered event. Handlers are subscribed during construction and removed in Dispose;
 * shared drawing state is guarded by _monitor.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using RalnoVan.Diagnostics;
using RalnoVan.Model;
using RalnoVan.Model.TimeWindow;
using RalnoVan.Settings;
using RalnoVan.View;
using RalnoVan.WiSpy;
using RalnoVan.Wifi;

// Supresses ugly usage of IncomingSweepDataEvent's delegate signature
#pragma warning disable 168
// Supresses 'The event handler &xxx; is never used.' warnings
#pragma warning disable 67
// Supresses 'value assigned to &xxx; is not used' warnings
#pragma warning disable 219

namespace RalnoVan.Controller
{
    public class WaterfallPlaybackController : AbstractWaterfallController
    {
        /// <summary>
        /// mutex object to protect repainting
        /// </summary>
        private readonly object _monitor = new object();

        /// <summary>
        /// Every field is assigned before InitWaterfallPlaybackController runs, because that call
        /// hooks handlers and the play bar that read these fields.
        /// </summary>
        public WaterfallPlaybackController(DataStore dataStore, DataWindow dataWindow, DataPlayer dataPlayer,
            WaterfallLineCollection waterfallLineCollection, WaterfallPlaybackView waterfallPlaybackView,
            PlaybackController playbackController, WaterfallPlaybackUserControl waterfallPlaybackUserControl,
            DensityPopupCollection densityPopupCollection)
        {
            ItsDataStore = dataStore;
            ItsDataWindow = dataWindow;
            _itsDataPlayer = dataPlayer;
            ItsWaterfallLineCollection = waterfallLineCollection;
            _itsWaterfallPlaybackView = waterfallPlaybackView;
            _itsDensityPopupCollection = densityPopupCollection;
            ItsPlaybackController = playbackController;
            ItsWaterfallPlaybackUserControl = waterfallPlaybackUserControl;

            ItsLogger = new Logger(this);
            InitWaterfallPlaybackController();

        }

        #region members

        private DataPlayer _itsDataPlayer;
        /// <summary>
        /// Set while the head edge, or the whole frame, is being dragged; the tail flag works the
        /// same way for the tail edge. Both set together means the whole frame is moving.
        /// </summary>
        private bool _itsHeadDraggedFlag;
        /// <summary>
        /// True if the time span lock is locked.
        /// </summary>
        protected bool ItsLockTimeSpanFlag { get; set; }
        /// <summary>
        /// True if the mouse is inside the graphing rectangle.
        /// </summary>
        protected bool ItsMouseIsInScope { get; set; }
        /// <summary>
        /// Mouse Y at the moment of mouse-down; position calculations add the distance from here to
        /// the current mouse Y.
        /// </summary>
        private int _itsMouseYOffset;
        /// <summary>
        /// Latest mouse location, updated on every move and used for drag offsets and popup hit
        /// testing.
        /// </summary>
        private Point _itsMouseTracker;
        private bool _itsTailDraggedFlag;
        private WaterfallPlaybackView _itsWaterfallPlaybackView;
        private DensityPopupCollection _itsDensityPopupCollection;
        public PlaybackController ItsPlaybackController { get; set; }
        /// <summary>
        /// displays a play bar associated with the waterfall playback
        /// </summary>
        public WaterfallPlaybackUserControl ItsWaterfallPlaybackUserControl { get; private set; }

        #endregion

        #region public methods

        public override void Dispose()
        {
            // Detaches exactly the handlers added in AddWaterfallPlaybackViewHandlers, so the view
            // and the data objects stop calling into this controller.
            DeactivateWaterfallPlaybackController();
        }

        /// <summary>
        /// reinit the view
        /// </summary>
        public override void Reconfigure()
        {
            base.Reconfigure();

            lock (_monitor)
            {
                ItsWaterfallLineCollection.ResetAggregationState();
                // The line collection is reset and reconfigured before the reload below, so the
                // reloaded sweeps fill a fresh collection.
                ItsWaterfallLineCollection.Reconfigure(TimeSpan.FromSeconds(500), 500);
                ItsWaterfallLineCollection.CompressAtMaxLines = true;
                // Popups are cleared before the reload, so they are rebuilt from the full reload
                // and not appended to stale popups.
                _itsDensityPopupCollection.Clear();

                // Reloads every stored sweep from tail to head through UpdateWaterfallData, which
                // rebuilds the popups and the lines.
                UpdateWaterfallData(ItsDataStore.GetSweepDataBetweenTimes(ItsDataStore.ItsSweepTailTime,
                    ItsDataStore.ItsSweepHeadTime));
                ItsWaterfallPlaybackUserControl.SetTimespan(Settings.Settings.TimeSpan);
            }
        }

        /// <summary>
        /// updates the waterfallview with new line entries
        /// </summary>
        /// <param name="data"></param>
        protected override void UpdateWaterfallData(IEnumerable<SweepData> data)
        {
            lock (_monitor)
            {
                try
                {
                    // A NullReferenceException while adding popups is only logged, so the time
                    // descriptor and the base line update still run.
                    _itsDensityPopupCollection.AddSweeps(data);
                }
                catch (NullReferenceException npe)
                {
                    ItsLogger.Warn(npe.ToString());
                }
                // The descriptor is built from the store's head time and span, so the view labels
                // the full recorded range, not just the data window.
                var itsTimeDescriptor = new WaterfallView.TimeDescriptor(ItsDataStore.ItsSweepHeadTime, ItsDataStore.ItsSweepTimeSpan);
                _itsWaterfallPlaybackView.ItsTimeDescriptor = itsTimeDescriptor;
                base.UpdateWaterfallData(data);
            }
        }
        #endregion
        #region helper methods
        /// <summary>
        /// Maps the data window's head time to a Y pixel, with the store tail at rect.Bottom and
        /// the store head at the top. Example: Bottom 200, Height 200, store 0s..100s, window head
        /// 50s gives ratio 0.5 and Y 100. With no data, the result stays at Bottom.
        /// </summary>
        private float CalculateWaterfallWindowHeadPosition()
        {
            Rectangle rect = _itsWaterfallPlaybackView.ItsViewRectangle;
            float yOffset = rect.Bottom;
            
            if (ItsDataStore.SweepCount != 0 || ItsDataStore.WifiCount != 0)
            {
                if(ItsDataWindow.ItsDataCount > 0)
                {
                    // A window head within 2 seconds of the newest sweep is pinned to Y 0 rather
                    // than computed.
                    if (ItsDataStore.ItsSweepHeadTime - ItsDataWindow.ItsHeadTime > TimeSpan.FromSeconds(2))
                    {
                        float lengthToWindowHead = (ItsDataWindow.ItsHeadTime - ItsDataStore.ItsSweepTailTime).Ticks;
                        float totalFileLength = (ItsDataStore.ItsSweepHeadTime - ItsDataStore.ItsSweepTailTime).Ticks;

                        float ratio = lengthToWindowHead / totalFileLength;

                        // When either length is zero or negative, the Y position stays at
                        // rect.Bottom.
                        if (lengthToWindowHead > 0 && totalFileLength > 0)
                        {
                            yOffset = rect.Bottom - ratio * rect.Height;
                        }
                    }
                    else
                    {
                        yOffset = 0;
                    }

                    if (_itsHeadDraggedFlag)
                    {
                        // While dragging, the head moves by the mouse distance since mouse-down,
                        // on top of the computed position.
                        yOffset += (_itsMouseTracker.Y - _itsMouseYOffset);
                    }
                }
            }
            return yOffset;

        }
        /// <summary>
        /// Same mapping for the tail, whose time is the window head minus the window span. Example:
        /// store 0s..100s, head 50s, span 10s gives 40s and, with Bottom 200 and Height 200, Y 120.
        /// </summary>
        private float CalculateWaterfallWindowTailPosition()
        {
            Rectangle rect = _itsWaterfallPlaybackView.ItsViewRectangle;
            float yOffset = rect.Bottom;
            
            if (ItsDataStore.SweepCount != 0 || ItsDataStore.WifiCount != 0)
            {
                if(ItsDataWindow.ItsDataCount > 0 && ItsDataWindow.ItsHeadTime > DateTime.MinValue)
                {
                    long tailDiff = ItsDataWindow.ItsHeadTime == DateTime.MinValue ? 0 : (ItsDataWindow.ItsHeadTime - ItsDataWindow.ItsTimeSpan - ItsDataStore.ItsSweepTailTime).Ticks;
                    float lengthToWindowTail = tailDiff;
                    float totalFileLength = (ItsDataStore.ItsSweepHeadTime - ItsDataStore.ItsSweepTailTime).Ticks;

                    if (totalFileLength > 0)
                    {
                        yOffset = rect.Bottom - lengthToWindowTail / totalFileLength * rect.Height;
                    }
                    if (_itsTailDraggedFlag)
                    {
                        // Moving the whole frame shifts the tail by the same mouse distance as the
                        // head. Dragging the tail alone puts it exactly at the mouse Y.
                        if (_itsHeadDraggedFlag)
                        {
                            yOffset += (_itsMouseTracker.Y - _itsMouseYOffset);
                        }
                        else
                        {
                            yOffset = _itsMouseTracker.Y;
                        }
                    }
                }
            }
            return yOffset;
        }

        #endregion

        #region event handlers

        private void CommandChanged(object sender, CommandChangedEventArgs e)
        {
            ColorScheme cs = ColorSchemes.Instance.ItsDisplayScheme;

            // Play, jump forward and pause also recolour the waterfall's state indicator and
            // repaint the play bar. Every listed state is forwarded to the playback user control,
            // and any other value throws.
            switch(e.ItsPlayerState)
            {
                case PlayerState.PlayState:
                    _itsWaterfallPlaybackView.ItsStateColor = cs.PlayColor;
                    ItsWaterfallPlaybackUserControl.InvalidateOnUiThread(true);
                    ItsPlaybackController.ItsPlaybackUserControl.SetPlayerState(e.ItsPlayerState);
                    break;
                case PlayerState.JumpForwardState:
                    _itsWaterfallPlaybackView.ItsStateColor = cs.FastForwardColor;
                    ItsWaterfallPlaybackUserControl.InvalidateOnUiThread(true);
                    ItsPlaybackController.ItsPlaybackUserControl.SetPlayerState(e.ItsPlayerState);
                    break;
                case PlayerState.WaterfallPauseState:
                    _itsWaterfallPlaybackView.ItsStateColor = cs.PauseColor;
                    ItsWaterfallPlaybackUserControl.InvalidateOnUiThread(true);
                    ItsPlaybackController.ItsPlaybackUserControl.SetPlayerState(e.ItsPlayerState);
                    break;                    
                case PlayerState.DefaultState:
                case PlayerState.ToRealTimeState:
                case PlayerState.ToLiveState:
                case PlayerState.ToStartState:
                case PlayerState.RewindState:
                    ItsPlaybackController.ItsPlaybackUserControl.SetPlayerState(e.ItsPlayerState);
                    break;
                default:
                    throw new ArgumentOutOfRangeException("e", String.Format("Unknown player state: {0}",e.ItsPlayerState));
            }
        }

        private void ChangeIncomingSweepData(object sender, IncomingDataEventArgs<SweepData> e)
        {
            // Events from any session other than the store's current one are ignored.
            if (e.ItsSessionTag != ItsDataStore.ItsSessionTag)
            {
                return;
            }
            
            lock (_monitor)
            {
                UpdateWaterfallWindow();
                UpdateWaterfallData(e.Data);
            }
        }


        private void ChangeDataWindow(object sender, DataWindowAlteredEventArgs e)
        {
            if (e.ItsSessionTag != ItsDataWindow.ItsSessionTag)
            {
                return;
            }

            // A data-window change ends the lock set by
            // UpdateDataWindowFromWaterfallPlaybackWindow, so later data updates can move the
            // bracket again.
            ItsLockTimeSpanFlag = false;

            // The bracket is recomputed here only when playback is jumping to real time or to
            // live.
            if (_itsDataPlayer.ItsCurrentCommand.ItsState == PlayerState.ToRealTimeState ||
                _itsDataPlayer.ItsCurrentCommand.ItsState == PlayerState.ToLiveState)
            {
                UpdateWaterfallWindow();
            }
        }

        private void ChangeDataWindowData(object sender, DataWindowDataEventArgs<SweepData> e)
        {
            if (e.ItsSessionTag != ItsDataWindow.ItsSessionTag)
            {
                return;
            }

            lock (_monitor)
            {
                //if we are in Move mode we don't want to update the window.
                if (!_itsTailDraggedFlag && !_itsHeadDraggedFlag && !ItsLockTimeSpanFlag)
                {
                    UpdateWaterfallWindow();
                }
                _itsWaterfallPlaybackView.Invalidate();
            }
        }

        private DateTime GetHeadPosition()
        {
            DateTime headTime = ItsDataWindow.ItsHeadTime;

            // While dragging or locked, the head is read back from its pixel position; otherwise
            // the data window's own head time is used.
            if (_itsHeadDraggedFlag || ItsLockTimeSpanFlag)
            {
                headTime = GetTimeFromUiPositionY(_itsWaterfallPlaybackView.ItsHeadPosition);
            }
            return headTime;
        }
        private DateTime GetTailPosition()
        {
            DateTime tailTime = GetTimeFromUiPositionY(_itsWaterfallPlaybackView.ItsTailPosition);
            // The tail time is clamped so it is never earlier than the oldest stored sweep.
            if (tailTime < ItsDataStore.ItsSweepTailTime)
            {
                tailTime = ItsDataStore.ItsSweepTailTime;
            }
            return tailTime;
        }
        #endregion

        #region initialization stuff
        private void InitWaterfallPlaybackController()
        {
            // Hands this play bar to the playback controller, so its SetPlayerState and
            // SetTimespan calls reach this control.
            ItsPlaybackController.ItsPlaybackUserControl = ItsWaterfallPlaybackUserControl;
            ItsWaterfallPlaybackUserControl.SetTimespan(Settings.Settings.TimeSpan);
            AddWaterfallPlaybackViewHandlers();
            // The view is given to the base controller, which draws the waterfall lines into it.
            ItsWaterfallView = _itsWaterfallPlaybackView;
        }

        #endregion
        #region dispose

        private void DeactivateWaterfallPlaybackController()
        {
            _itsWaterfallPlaybackView.MouseDown -= OnMouseDown;
            _itsWaterfallPlaybackView.MouseLeave -= OnMouseLeave;
            _itsWaterfallPlaybackView.MouseMove -= OnMouseMove;
            _itsWaterfallPlaybackView.MouseUp -= OnMouseUp;
            _itsWaterfallPlaybackView.MouseDoubleClick -= OnMouseDoubleClick;
            ItsDataStore.IncomingSweepDataEvent.ItsEvent -= ChangeIncomingSweepData;
            ItsDataWindow.WispyDataAlteredEvent.ItsEvent -= ChangeDataWindowData;
            ItsDataWindow.DataWindowAlteredEvent.ItsEvent -= ChangeDataWindow;
            _itsDataPlayer.CommandChangedEvent.ItsEvent -= CommandChanged;
        }
        #endregion
        #region UI Position to Time Converstion methods
        /// <summary>
        /// Inverse of GetTimeFromUiPositionY: store head maps to rect.Top, store tail to rect.Top
        /// plus rect.Height. Example: Top 0, Height 200, store 0s..100s, time 75s gives 50.
        /// </summary>
        private float GetPixelFromTime(DateTime time)
        {
            double pixelHeight = (float)(ItsDataStore.ItsSweepHeadTime - time).Ticks/
                (float)(ItsDataStore.ItsSweepHeadTime - ItsDataStore.ItsSweepTailTime).Ticks;
            Rectangle rect = _itsWaterfallPlaybackView.ItsViewRectangle;
            return rect.Top + (rect.Height * (float)pixelHeight);
        }
        private void MouseIsOverCursors(Point loc)
        {
            _itsWaterfallPlaybackView.Cursor = Cursors.Default;
            // The head and tail edges are checked before the frame body, so an edge shows the
            // split cursor even though it lies inside the frame.
            if (_itsWaterfallPlaybackView.PointIsOverMoveableTail(loc) || _itsWaterfallPlaybackView.PointIsOverHead(loc))
            {
                _itsWaterfallPlaybackView.Cursor = Cursors.HSplit;
            }
            else if (_itsWaterfallPlaybackView.PointIsOverMoveableTimeFrame(loc))
            {
                _itsWaterfallPlaybackView.Cursor = Cursors.Hand;
            }
        }

        private void UpdateWaterfallWindow()
        {
            UpdateHeadLocation();
            UpdateTailLocation();
        }

        private void CreatePopup()
        {
            // Popups are only built after a mouse move inside the view and before the mouse
            // leaves.
            if (!ItsMouseIsInScope) return;

            lock (_monitor)
            {
                DensityPopup p = _itsDensityPopupCollection.GetPopupAt(GetTimeFromUiPositionY(_itsMouseTracker.Y));
                if ((p == null) || (!_itsWaterfallPlaybackView.PointIsOverGraph(_itsMouseTracker)))
                {
                    _itsWaterfallPlaybackView.PopupVisible = false;
                    return;
                }

                int top = (int)GetPixelFromTime(p.ItsHeadTime);
                int bottom = (int)GetPixelFromTime(p.ItsTailTime);
                // The popup is hidden while dragging, and when its top or bottom pixel falls
                // between the bracket's head and tail. Head Y is the smaller value, because newer
                // times sit higher.
                bool isIntersecting = (top >= _itsWaterfallPlaybackView.ItsHeadPosition &&
                                       top <= _itsWaterfallPlaybackView.ItsTailPosition) ||
                                      (bottom >= _itsWaterfallPlaybackView.ItsHeadPosition &&
                                       bottom <= _itsWaterfallPlaybackView.ItsTailPosition);
                _itsWaterfallPlaybackView.PopupVisible = !_itsTailDraggedFlag && !_itsHeadDraggedFlag && !isIntersecting;

                if (!_itsWaterfallPlaybackView.PopupVisible)
                {
                    return;
                }
                _itsWaterfallPlaybackView.ItsDensityPopupView = new DensityPopupView()
                                                     {
                                                         ItsBitmap = p.Bitmap,
                                                         ItsHeadY = top,
                                                         ItsTailY = bottom
                                                     };
            }
        }

        /// <summary>
        /// urpdates the waterfall tail
        /// </summary>
        private void UpdateTailLocation()
        {
            // Skipped while the lock is set, so the tail keeps the position chosen by the user
            // until a data-window change clears it.
            if (!ItsLockTimeSpanFlag)
            {
                _itsWaterfallPlaybackView.ItsTailPosition = CalculateWaterfallWindowTailPosition();
            }
        }

        private void ReleaseMouseDragFlags()
        {
            _itsTailDraggedFlag = _itsHeadDraggedFlag = false;
        }

        /// <summary>
        /// Converts a Y pixel to a time, using head minus (y - Top) / Height times the store's
        /// length. Example: Top 0, Height 100, store 0s..100s, Y 25 gives 75s. A zero-height view
        /// returns DateTime.MinValue.
        /// </summary>
        private DateTime GetTimeFromUiPositionY(float yOffset)
        {
            long dataWindowLength = ItsDataStore.ItsSweepHeadTime.Ticks - ItsDataStore.ItsSweepTailTime.Ticks;
            Rectangle rect = _itsWaterfallPlaybackView.ItsViewRectangle;
            if (rect.Height == 0)
            {
                return DateTime.MinValue;
            }
            // The product is computed in float, truncated to long, then integer-divided by the
            // height, so sub-tick fractions are dropped.
            TimeSpan draggedOffset = TimeSpan.FromTicks((long)((yOffset - rect.Top) * dataWindowLength) / (rect.Height));
            
            // don't allow the window position to go to a negative timestamp
            if (ItsDataStore.ItsSweepHeadTime.Subtract(DateTime.MinValue) < draggedOffset)
            {
                return DateTime.MinValue;
            }
            
            return ItsDataStore.ItsSweepHeadTime - draggedOffset;
        }

        #endregion

        #region Mouse Event Methods

        private void OnMouseDoubleClick(object sender, MouseEventArgs e)
        {
            DateTime aDate = ItsDataWindow.ItsHeadTime;
            // Nothing happens until the data window has a head time.
            if (aDate == DateTime.MinValue)
            {
                return;
            }

            if(_itsWaterfallPlaybackView.IsMouseInGraphRect(e))
            { 
                aDate = GetTimeFromUiPositionY(e.Y);
                TimeSpan timespan = ItsDataWindow.ItsTimeSpan;
                // In a live session, a click above the newest data is clamped to now and playback
                // jumps to current.
                if (ItsDataStore.ItsCurrentSessionIsLiveFlag && aDate > DateTime.Now)
                {
                    aDate = DateTime.Now;
                    _itsDataPlayer.PlayToCurrent();
                }

                DateTime date = aDate - timespan;

                // Both flags are set so UpdateDataWindowFromWaterfallPlaybackWindow keeps the
                // current span and only moves the window; they are released right after.
                _itsHeadDraggedFlag = _itsTailDraggedFlag = true;
                _itsWaterfallPlaybackView.ItsHeadPosition = e.Y;
                _itsWaterfallPlaybackView.ItsTailPosition = GetPixelFromTime(date);
                UpdateDataWindowFromWaterfallPlaybackWindow(aDate, date);
                ReleaseMouseDragFlags();
                _itsWaterfallPlaybackView.Invalidate();
            }
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            lock (_monitor)
            {
                // Head takes priority over tail, and tail over the frame body. Each records the
                // start Y for the drag offset.
                if (_itsWaterfallPlaybackView.PointIsOverHead(e.Location))
                {
                    _itsHeadDraggedFlag = true;
                    _itsMouseYOffset = e.Location.Y;
                    _itsWaterfallPlaybackView.Invalidate();
                }
                else if (_itsWaterfallPlaybackView.PointIsOverMoveableTail(e.Location))
                {
                    _itsTailDraggedFlag = true;
                    _itsMouseYOffset = e.Location.Y;
                    _itsWaterfallPlaybackView.Invalidate();
                }
                else if (_itsWaterfallPlaybackView.PointIsOverMoveableTimeFrame(e.Location))
                {
                    _itsHeadDraggedFlag = true;
                    _itsTailDraggedFlag = true;
                    _itsMouseYOffset = e.Location.Y;
                    _itsWaterfallPlaybackView.Invalidate();
                }
            }
        }

        private void OnMouseLeave(object sender, EventArgs e)
        {
            lock (_monitor)
            {
                // Leaving the view cancels any drag without updating the data window.
                ReleaseMouseDragFlags();
                _itsWaterfallPlaybackView.PopupVisible = false;
                _itsWaterfallPlaybackView.Invalidate();
                ItsMouseIsInScope = false;
            }
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            lock (_monitor)
            {
                _itsMouseTracker = e.Location;
                if (!_itsTailDraggedFlag && !_itsHeadDraggedFlag)
                {
                    MouseIsOverCursors(e.Location);
                    ItsMouseIsInScope = true;
                    CreatePopup();
                }
                else
                {
                    // Dragged edges are recomputed from _itsMouseTracker, which was just updated.
                    // UpdateHeadLocation and UpdateTailLocation do nothing while the lock flag is
                    // set.
                    if (_itsHeadDraggedFlag)
                    {
                        UpdateHeadLocation();
                    }
                    if (_itsTailDraggedFlag)
                    {
                        UpdateTailLocation();
                    }
                }
                _itsWaterfallPlaybackView.ResetMouseEventArgs();
            }
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            // A mouse-up without an active drag leaves the data window alone.
            if (!_itsHeadDraggedFlag && !_itsTailDraggedFlag)
            {
                return;
            }
            DateTime tailTime;

            lock (_monitor)
            {
                if (ItsDataWindow.ItsHeadTime == DateTime.MinValue)
                {
                    return;
                }

                DateTime headTime = GetHeadPosition();

                // In a live session, a head dragged past the present is clamped to now and
                // playback jumps to current.
                if (ItsDataStore.ItsCurrentSessionIsLiveFlag && headTime > DateTime.Now)
                {
                    headTime = DateTime.Now;
                    _itsDataPlayer.PlayToCurrent();
                }

                tailTime = GetTailPosition();
                // This call runs before ReleaseMouseDragFlags because it reads the flags to pick
                // the span. The nested lock in it re-enters, since it runs on the same thread.
                UpdateDataWindowFromWaterfallPlaybackWindow(headTime, tailTime);
                ReleaseMouseDragFlags();
                _itsWaterfallPlaybackView.Invalidate();
            }
        }

        #endregion

        #region memory event, memory method registration

        /// <summary>
        /// add the event handlers
        /// </summary>
        private void AddWaterfallPlaybackViewHandlers()
        {
            // Each subscription here is removed in DeactivateWaterfallPlaybackController.
            _itsWaterfallPlaybackView.MouseDown += OnMouseDown;
            _itsWaterfallPlaybackView.MouseLeave += OnMouseLeave;
            _itsWaterfallPlaybackView.MouseMove += OnMouseMove;
            _itsWaterfallPlaybackView.MouseUp += OnMouseUp;
            _itsWaterfallPlaybackView.MouseDoubleClick += OnMouseDoubleClick;
            ItsDataStore.IncomingSweepDataEvent.ItsEvent += ChangeIncomingSweepData;
            ItsDataWindow.WispyDataAlteredEvent.ItsEvent += ChangeDataWindowData;
            ItsDataWindow.DataWindowAlteredEvent.ItsEvent += ChangeDataWindow;
            _itsDataPlayer.CommandChangedEvent.ItsEvent += CommandChanged;
        }

        #endregion

        /// <summary>
        /// updates the position of the head - the bracket handle and y offsets
        /// </summary>
        private void UpdateHeadLocation()
        {
            if (!ItsLockTimeSpanFlag)
            {
                _itsWaterfallPlaybackView.ItsHeadPosition = CalculateWaterfallWindowHeadPosition();
            }
        }

        /// <summary>
        /// sets the time window referred to by the waterfall playback controller
        /// </summary>
        /// <param name="aDate"></param>
        /// <param name="timespan"></param>
        private void UpdateDataWindowFromWaterfallPlaybackWindow(DateTime aDate, DateTime timespan)
        {
            lock (_monitor)
            {
                var timeSpan = new TimeSpan(0, 0, 10);
                var itsTimeSpan = ItsDataWindow.ItsTimeSpan;
                if (_itsHeadDraggedFlag != _itsTailDraggedFlag)
                {
                    itsTimeSpan = aDate - timespan;
                    if(itsTimeSpan < timeSpan)
                    {
                        itsTimeSpan = timeSpan;
                    }
                }
                _itsDataPlayer.UpdateDataWindowTimesImmediate(aDate, itsTimeSpan);

                // Locks the bracket at the user's pixels until the next data-window-altered event
                // clears the flag.
                ItsLockTimeSpanFlag = true;
                ItsPlaybackController.ItsPlaybackUserControl.SetTimespan(itsTimeSpan);
            }
        }
    }
}
