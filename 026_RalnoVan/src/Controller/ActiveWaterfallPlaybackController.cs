/*
 * Drives the interactive waterfall timeline for the active session. It turns mouse gestures on the
 * playback view into data-window head and tail times, and turns the data model's time range into
 * pixel positions for the head and tail grips. Mouse down decides what a gesture is, mouse move
 * updates proposed positions and repaints, and mouse up converts pixels back to times and pushes
 * them to the data player. All pixel and time conversions share one mapping, in which the view
 * rectangle's top is the model's unified head time and its bottom is the unified tail time. Player
 * state changes and note edits go out through the event aggregator, and note state changes come
 * back in to trigger a repaint.
 */
namespace RalnoVan.Controller
{
  using global::RalnoVan.Diagnostics.IoC;
  using global::RalnoVan.Enum;
  using global::RalnoVan.Event;
  using global::RalnoVan.Infrastructure.Events;
  using global::RalnoVan.Interface;
  using global::RalnoVan.Model;
  using global::RalnoVan.Model.Events;
  using global::RalnoVan.Model.Interface;
  using global::RalnoVan.Resources;
  using global::RalnoVan.SweepDeviceBase.Models;
  using global::RalnoVan.UnilyticsLogger.Interfaces;
  using global::RalnoVan.View;
  using PlayerState = global::RalnoVan.View.PlayerState;
  using Ninject;
  using System;
  using System.Collections.Generic;
  using System.Drawing;
  using System.Linq;
  using System.Threading.Tasks;
  using System.Windows.Forms;

  public class ActiveWaterfallPlaybackController : AbstractWaterfallPlaybackController
  {
    /// <summary>
    /// Guards ItsHeadPositionCalculationFlag. While a head calculation is in progress, a concurrent
    /// or reentrant call returns the cached ItsLastCalculatedHeadPosition instead of computing
    /// again.
    /// </summary>
    private readonly object ItsHeadPositionCalculationLock = new object();

    /// <summary>
    /// Plays the same role as the head lock, for ItsTailPositionCalculationFlag and
    /// ItsLastCalculatedTailPosition.
    /// </summary>
    private readonly object ItsTailPositionCalculationLock = new object();

    private bool ItsHeadPositionCalculationFlag;

    private bool ItsTailPositionCalculationFlag;

    private ModifyNoteController ItsModifyNoteController;

    private SubscriptionToken ItsWaterfallRefreshSubscriptionToken;

    /// <summary>
    /// Set on a mouse press outside the movable time frame. Mouse move then draws a proposed window
    /// between the press Y and the current Y.
    /// </summary>
    private bool ItsSelectingNewWindowFlag;

    /// <summary>
    /// Becomes true only once mouse move has run while selecting. A plain click outside the frame
    /// with no movement therefore proposes nothing on mouse up.
    /// </summary>
    private bool ItsProposingNewWindowFlag;

    private readonly IUnilyticsLogger uniLogger;

    /// <summary>
    /// Y pixel of the last button press; drag offsets are measured from it.
    /// </summary>
    private int ItsMouseDownYPos
    {
      get; set;
    }

    private Point ItsMousePos
    {
      get; set;
    }

    /// <summary>
    /// The view fields are read from the store before SubscribeToEvents runs, because the handlers
    /// attach to that view instance.
    /// </summary>
    public ActiveWaterfallPlaybackController(IEventAggregator eventAggregator, IDataPlayer dataPlayer,
      IVisualizationComponentsStore visualizationComponentsStore, IUnilyticsLogger unilyticsLogger)
          : base(eventAggregator)
    {
      uniLogger = unilyticsLogger;
      ItsDataPlayer = dataPlayer;
      _eventAggregator = eventAggregator;
      ItsWaterfallPlaybackView = visualizationComponentsStore.ItsActiveWaterfallPlaybackView;
      ItsPlaybackControlsView = visualizationComponentsStore.ItsPlaybackControlsView;

      SubscribeToEvents();

      ConfigureWaterfall();
    }

    public override void Dispose()
    {
      base.Dispose();
      UnsubscribeFromEvents();
    }

    internal virtual void SubscribeToEvents()
    {
      ItsWaterfallPlaybackView.MouseDown += new MouseEventHandler(Visualization_MouseDownEventHandler);
      ItsWaterfallPlaybackView.MouseLeave += new EventHandler(Visualization_MouseLeaveEventHandler);
      ItsWaterfallPlaybackView.MouseMove += new MouseEventHandler(Visualization_MouseMoveEventHandler);
      ItsWaterfallPlaybackView.MouseUp += new MouseEventHandler(Visualization_MouseUpEventHandler);
      ItsWaterfallPlaybackView.MouseDoubleClick += new MouseEventHandler(Visualization_MouseDoubleClickEventHandler);

      // The token is kept so UnsubscribeFromEvents can remove this exact subscription.
      ItsWaterfallRefreshSubscriptionToken = _eventAggregator.GetEvent<NoteStateChangedEvent>().Subscribe(WaterfallRefreshItsEvent);
    }

    private void UnsubscribeFromEvents()
    {
      // A new delegate for the same instance method compares equal to the one added, so this
      // removes the earlier handler.
      ItsWaterfallPlaybackView.MouseDown -= new MouseEventHandler(Visualization_MouseDownEventHandler);
      ItsWaterfallPlaybackView.MouseLeave -= new EventHandler(Visualization_MouseLeaveEventHandler);
      ItsWaterfallPlaybackView.MouseMove -= new MouseEventHandler(Visualization_MouseMoveEventHandler);
      ItsWaterfallPlaybackView.MouseUp -= new MouseEventHandler(Visualization_MouseUpEventHandler);
      ItsWaterfallPlaybackView.MouseDoubleClick -= new MouseEventHandler(Visualization_MouseDoubleClickEventHandler);

      _eventAggregator.GetEvent<NoteStateChangedEvent>().Unsubscribe(ItsWaterfallRefreshSubscriptionToken);
    }

    protected override void UpdateWaterfallData(IEnumerable<IDataElement> data)
    {
      // Reuses the sequence when it is already a list and otherwise copies it once, so later steps
      // do not enumerate the source again.
      IList<IDataElement> _data = data as IList<IDataElement>;
      if (_data == null)
      {
        _data = data.ToList();
      }

      IList<IDataElement> dataNecessaryForWaterfall = _data;
      // The view gets a time descriptor from the unified head time and the active session span
      // before the base update runs.
      TimeDescriptor timeDescriptor = new TimeDescriptor(ItsDataModel.GetUnifiedHeadTime(), ItsDataModel.GetActiveSessionTimeSpan());

      ItsWaterfallPlaybackView.ItsTimeDescriptor = timeDescriptor;
      base.UpdateWaterfallData(dataNecessaryForWaterfall);
    }

    /// <summary>
    /// Maps the data window's head time to a Y pixel by subtracting its fraction of the model span,
    /// measured from the tail, from the view bottom. When the window head is within a small margin
    /// of the model head and pausing is not forced, the head is pinned to 0. Example: model 0 to
    /// 100 s, window head 80 s, view bottom 500 and height 500 give 500 - 0.8 * 500 = 100.
    /// </summary>
    internal virtual int CalculateHeadPosition()
    {
      // If another call holds the flag, the last cached result is returned rather than computing
      // concurrently.
      lock (ItsHeadPositionCalculationLock)
      {
        if (ItsHeadPositionCalculationFlag)
        {
          return ItsLastCalculatedHeadPosition;
        }

        ItsHeadPositionCalculationFlag = true;
      }

      Rectangle nViewPortRect = ItsWaterfallPlaybackView.ItsViewRectangle;
      // Without data, the head rests at the view bottom.
      int nCalculatedHeadPosition = nViewPortRect.Bottom;
      IDataWindow dataWindow = DataWindowProvider.ItsDataWindow;
      if (ItsDataModel.SessionHasDataElements(MySweepDeviceSessionInfo) && dataWindow.GetDataCount(MySweepDeviceSessionInfo) > 0)
      {
        DateTime dataWindowHeadTime = dataWindow.ItsHeadTime;
        DateTime dataModelHeadTime = ItsDataModel.GetUnifiedHeadTime();
        DateTime dataModelTailTime = ItsDataModel.GetUnifiedTailTime();
        long nTimeBetweenTailAndWindowHead = (dataModelHeadTime - dataWindowHeadTime).Ticks;
        TimeSpan dataModelTimeSpan = (dataModelHeadTime - dataModelTailTime);
        // The margin is 2 seconds when the span's minutes component is zero, and 3 percent of the
        // span otherwise. A 100 s span has minutes component 1, so the margin is 3 s and a window
        // head 1 s behind the model head pins to the top.
        long nTenPercentOfDataModel = (dataModelTimeSpan.Minutes == 0)
          ? TimeSpan.FromSeconds(2).Ticks
          : ((dataModelTimeSpan.Ticks * 3) / 100);

        if (nTimeBetweenTailAndWindowHead > nTenPercentOfDataModel || ItsForcePause)
        {
          long dataModelTimeTicks = dataModelTailTime.Ticks;
          long modelGridViewStartTimeFromTail = dataWindowHeadTime.Ticks - dataModelTimeTicks; 
          long modelTotalGridViewTime = dataModelHeadTime.Ticks - dataModelTimeTicks;
          float sensorStartPercentage = (float)modelGridViewStartTimeFromTail / (float)modelTotalGridViewTime;
          // The fraction is computed before this test but used only when both tick differences are
          // positive, so a zero span never reaches the pixel math.
          if (modelGridViewStartTimeFromTail > 0 && modelTotalGridViewTime > 0)
          {
            nCalculatedHeadPosition = nViewPortRect.Bottom - (int)(sensorStartPercentage * nViewPortRect.Height);
          }
        }
        else
        {
          nCalculatedHeadPosition = 0;
        }
      }

      // During a head drag, the position shifts by how far the mouse has moved since the press;
      // moving up gives a negative delta.
      if (ItsHeadDragState)
      {
        nCalculatedHeadPosition += ItsMousePos.Y - ItsMouseDownYPos;
      }

      // Clamped so that dragging above the view never yields a negative position.
      if (nCalculatedHeadPosition < 0)
      {
        nCalculatedHeadPosition = 0;
      }

      ItsLastCalculatedHeadPosition = nCalculatedHeadPosition;
      // The flag is cleared under the lock only after the cache is written, so callers turned away
      // read the new value next time.
      lock (ItsHeadPositionCalculationLock)
      {
        ItsHeadPositionCalculationFlag = false;
      }
      return nCalculatedHeadPosition;
    }

    /// <summary>
    /// Orders the press Y and current Y so the proposed head is always the upper edge (smaller Y,
    /// newer time). Dragging down from 300 to 400 proposes head 300 and tail 400; dragging up from
    /// 300 to 200 proposes head 200 and tail 300.
    /// </summary>
    private void ApplyDragLocation()
    {
      if (ItsMousePos.Y < ItsMouseDownYPos)
      {
        ItsWaterfallPlaybackView.ItsProposedHeadPosition = ItsMousePos.Y;
        ItsWaterfallPlaybackView.ItsProposedTailPosition = ItsMouseDownYPos;
        return;
      }

      ItsWaterfallPlaybackView.ItsProposedHeadPosition = ItsMouseDownYPos;
      ItsWaterfallPlaybackView.ItsProposedTailPosition = ItsMousePos.Y;
    }

    /// <summary>
    /// The window tail time is the window head minus the window span. Its distance from the model
    /// tail, as a fraction of the model span, is lifted from the view bottom. Example: model 0 to
    /// 100 s and a window head of 80 s with span 20 s give tail 60 s and fraction 0.6, which is Y
    /// 200 with bottom 500 and height 500.
    /// </summary>
    internal virtual int CalculateTailPosition()
    {
      lock (ItsTailPositionCalculationLock)
      {
        if (ItsTailPositionCalculationFlag)
        {
          return ItsLastCalculatedTailPosition;
        }

        ItsTailPositionCalculationFlag = true;
      }

      Rectangle nViewPortRect = ItsWaterfallPlaybackView.ItsViewRectangle;
      int nCalculatedTailPosition = nViewPortRect.Bottom;
      IDataWindow dataWindow = DataWindowProvider.ItsDataWindow;
      // Requires a set window head as well as data; otherwise the tail stays at the view bottom.
      if (ItsDataModel.SessionHasDataElements(MySweepDeviceSessionInfo) && dataWindow.GetDataCount(MySweepDeviceSessionInfo) > 0 && dataWindow.ItsHeadTime > DateTime.MinValue)
      {
        long nModelWindowTime = (dataWindow.ItsHeadTime == DateTime.MinValue) ? 0 : (dataWindow.ItsHeadTime - dataWindow.ItsTimeSpan).Ticks - ItsDataModel.GetUnifiedTailTime().Ticks;
        long nModelTime = (ItsDataModel.GetUnifiedHeadTime().Ticks - ItsDataModel.GetUnifiedTailTime().Ticks);

        float nPercentOfGraph = (float)nModelWindowTime / (float)nModelTime;

        if (nModelTime > 0)
        {
          nCalculatedTailPosition = nViewPortRect.Bottom - (int)(nPercentOfGraph * nViewPortRect.Height);
        }

        // In a whole-frame drag the tail moves by the same mouse delta as the head; in a tail-only
        // drag it follows the mouse Y directly. This adjustment applies only inside the data
        // branch, and no clamp follows it.
        if (ItsTailDragState)
        {
          if (ItsHeadDragState)
          {
            nCalculatedTailPosition += ItsMousePos.Y - ItsMouseDownYPos;
          }
          else
          {
            nCalculatedTailPosition = ItsMousePos.Y;
          }
        }
      }
      ItsLastCalculatedTailPosition = nCalculatedTailPosition;
      lock (ItsTailPositionCalculationLock)
      {
        ItsTailPositionCalculationFlag = false;
      }
      return nCalculatedTailPosition;
    }

    /// <summary>
    /// Returns the window's current head time unless the head is being dragged, in which case it
    /// uses the time under the view's head pixel. MouseUp calls this before any path resets the
    /// drag flags.
    /// </summary>
    private DateTime CalculateHeadActiveUpdatedDate()
    {
      DateTime ItsDataWindowDateTime = DataWindowProvider.ItsDataWindow.ItsHeadTime;
      if (ItsHeadDragState)
      {
        ItsDataWindowDateTime = CalculateTimeAtMousePosition(ItsWaterfallPlaybackView.ItsHeadPosition);
      }

      return ItsDataWindowDateTime;
    }

    /// <summary>
    /// Converts the view's tail pixel to a time and raises it to the model tail time if it falls
    /// earlier, as when the tail is dragged below the view.
    /// </summary>
    private DateTime CalculateTailActiveUpdatedDate()
    {
      DateTime nTestTimestamp = CalculateTimeAtMousePosition(ItsWaterfallPlaybackView.ItsTailPosition);

      if (nTestTimestamp < ItsDataModel.GetUnifiedTailTime())
      {
        nTestTimestamp = ItsDataModel.GetUnifiedTailTime();
      }

      return nTestTimestamp;
    }

    /// <summary>
    /// Sets the drawing options and points the base ItsWaterfallView at the playback view. It also
    /// starts an empty note list and resolves a ModifyNoteController from the Ninject kernel, which
    /// right-click note creation uses.
    /// </summary>
    internal virtual void ConfigureWaterfall()
    {
      ItsForcePause = false;
      ItsWaterfallPlaybackView.ItsDrawGripsFlag = true;
      ItsWaterfallPlaybackView.ItsDrawXAxisValueLabelsFlag = false;
      ItsWaterfallPlaybackView.ItsDrawXAxisUnitLabelFlag = false;
      ItsWaterfallPlaybackView.ItsDrawXAxisGridLinesFlag = false;
      ItsWaterfallPlaybackView.ItsDrawYAxisValueLabelsFlag = true;
      ItsWaterfallPlaybackView.ItsDrawYAxisUnitLabelFlag = false;
      ItsWaterfallPlaybackView.ItsDrawYAxisGridLinesFlag = true;
      ItsWaterfallView = ItsWaterfallPlaybackView;
      ItsWaterfallPlaybackView.ItsNotes = new List<Note>();
      ItsModifyNoteController = Diagnostics.IoC.DependencyInjection.Instance.ItsKernel.Get<ModifyNoteController>();
    }

    #region Timestamp Calcuation

    /// <summary>
    /// Inverse of CalculateTimeAtMousePosition: the timestamp's distance below the model head, as a
    /// fraction of the model span, is measured down from the view top. With model 0 to 100 s, top 0
    /// and height 500, a time of 60 s gives 0.4 and Y 200.
    /// </summary>
    private int CalculateMousePositionFromTime(DateTime timestamp)
    {
      DateTime nDataModelHeadTime = ItsDataModel.GetUnifiedHeadTime();
      TimeSpan nDesiredTimeToHead = nDataModelHeadTime - timestamp;
      float nPercentFromTail = (float)nDesiredTimeToHead.Ticks / (float)(nDataModelHeadTime.Ticks - ItsDataModel.GetUnifiedTailTime().Ticks);
      Rectangle nViewRect = ItsWaterfallPlaybackView.ItsViewRectangle;

      return nViewRect.Top + (int)(((float)nViewRect.Height * nPercentFromTail));
    }

    /// <summary>
    /// This method calculates the timestamp given the screen position y value
    /// </summary>
    private DateTime CalculateTimeAtMousePosition(float y)
    {
      var dataModel = ItsDataModel;
      DateTime nHeadDataTime = dataModel.GetUnifiedHeadTime();
      DateTime nTailDataTime = dataModel.GetUnifiedTailTime();
      long nTotalTicks = nHeadDataTime.Ticks - nTailDataTime.Ticks;
      Rectangle nViewRect = ItsWaterfallPlaybackView.ItsViewRectangle;
      // A zero-height view has no scale, so MinValue is returned instead of dividing by zero.
      if (nViewRect.Height == 0)
      {
        return DateTime.MinValue;
      }

      // The offset from the top is scaled to ticks in float, truncated, then divided by the
      // height. With top 0, height 500 and a 100 s span, y = 100 gives 20 s before the head.
      TimeSpan nTimePassedSinceTail = TimeSpan.FromTicks((long)((y - nViewRect.Top) * nTotalTicks) / nViewRect.Height);
      // Subtracting more than the head's ticks since DateTime.MinValue would throw, so such
      // offsets return MinValue instead.
      if (dataModel.GetUnifiedHeadTime().Subtract(DateTime.MinValue) < nTimePassedSinceTail)
      {
        return DateTime.MinValue;
      }

      return dataModel.GetUnifiedHeadTime() - nTimePassedSinceTail;
    }

    #endregion

    /// <summary>
    /// Handles NoteStateChangedEvent, which UpdateSelectedNoteTime publishes while a note is
    /// dragged.
    /// </summary>
    private void WaterfallRefreshItsEvent(EventArgs e)
    {
      ItsWaterfallPlaybackView.Refresh();
    }

    protected virtual void RequestActiveSessionRenameEventItsEvent(object sender, EventArgs e)
    {
      ItsDataModel.UpdateSessionName(MySweepDeviceSessionInfo);
    }

    /// <summary>
    /// Any change to the model's session map triggers a full reconfigure through the base class.
    /// </summary>
    protected override void DataModel_SessionMapChangedEvent(SessionStateContainer sessionStateContainer)
    {
      Reconfigure();
    }

    protected override SweepDeviceSessionInfo GetSessionInfoFromDataModel()
    {
      // Falls back to the SweepDeviceSessionInfo.NULL object when no model is set.
      return ItsDataModel != null ? (SweepDeviceSessionInfo)ItsDataModel.ItsActiveSession : SweepDeviceSessionInfo.NULL;
    }

    #region Mouse Events

    /// <summary>
    /// The note picked up on mouse down; mouse move retimes it, and mouse up publishes and clears
    /// it.
    /// </summary>
    protected Note ItsSelectedNote { get; set; }

    /// <summary>
    /// Every move records the position and retimes any held note first. It then handles new-window
    /// selection, head or tail dragging, or plain hovering, in that precedence, and always
    /// repaints.
    /// </summary>
    internal void Visualization_MouseMoveEventHandler(object sender, MouseEventArgs e)
    {
      ItsMousePos = e.Location;
      UpdateSelectedNoteTime();

      if (ItsSelectingNewWindowFlag)
      {
        ItsProposingNewWindowFlag = true;
        ItsWaterfallPlaybackView.ItsProposingNewDataWindow = true;
        ApplyDragLocation();
      }
      else if (ItsHeadDragState || ItsTailDragState)
      {
        if (ItsHeadDragState)
        {
          UpdateHeadPosition(CalculateHeadPosition());
        }

        if (ItsTailDragState)
        {
          UpdateTailPosition(CalculateTailPosition());
        }
      }
      else
      {
        UpdateCursor(e.Location);
      }

      RefreshView();
    }

    internal virtual void RefreshView()
    {
      ItsWaterfallPlaybackView.ResetMouseEventArgs();
      ItsWaterfallPlaybackView.Refresh();
    }

    /// <summary>
    /// The grip test comes first, so a grip inside the frame shows the resize cursor rather than
    /// the grab hand.
    /// </summary>
    internal virtual void UpdateCursor(Point location)
    {
      // cursor image change to 'resize' when over grip, change back to arrow when not
      if (ItsWaterfallPlaybackView.PointIsOverMoveableTail(location) || ItsWaterfallPlaybackView.PointIsOverHead(location))
      {
        ItsWaterfallPlaybackView.Cursor = Cursors.HSplit;
      }
      else if (ItsWaterfallPlaybackView.PointIsOverMoveableTimeFrame(location))
      {
        ItsWaterfallPlaybackView.Cursor = CustomCursors.ItsHandGrabCursor;
      }
      else if (ItsWaterfallPlaybackView.PointIsOverGraph(location) ||
        ItsWaterfallPlaybackView.PointIsOverAddNote(location) || ItsWaterfallPlaybackView.FetchNoteAtPoint(location) != null)
      {
        ItsWaterfallPlaybackView.Cursor = CustomCursors.ItsHandPointerCursor;
      }
      else
      {
        ItsWaterfallPlaybackView.Cursor = Cursors.Arrow;
      }
    }

    /// <summary>
    /// Moves the window so its head lands on the clicked time while keeping the current span. In a
    /// live session, a click at or past the model head snaps to it and resumes play-to-current; any
    /// other click pauses playback.
    /// </summary>
    private void Visualization_MouseDoubleClickEventHandler(object sender, MouseEventArgs e)
    {
      ItsSelectingNewWindowFlag = false;
      // return if there's no data
      if (DataWindowProvider.ItsDataWindow.ItsHeadTime == DateTime.MinValue)
      {
        return;
      }

      // return if cursor is not over the graph
      if (!ItsWaterfallPlaybackView.IsMouseInGraphRect(e.Location))
      {
        return;
      }

      DateTime atMousePos = CalculateTimeAtMousePosition(e.Y);
      TimeSpan timeSpan = DataWindowProvider.ItsDataWindow.ItsTimeSpan;

      // if datetime at mouse location is beyond the head, clamp to the head and play to current
      if (IsBeyondHeadDateTime(atMousePos))
      {
        atMousePos = ItsDataModel.GetUnifiedHeadTime();
        _eventAggregator.GetEvent<PlayerStateChangedEvent>().Publish(new CommandChangedEventArgs(PlayerState.PlayToCurrent, "Waterfall Double Click"));
      }
      else
      {
        _eventAggregator.GetEvent<PlayerStateChangedEvent>().Publish(new CommandChangedEventArgs(PlayerState.Paused, "Waterfall Double Click"));
      }
      // The tail is placed one current span before the clicked time, and zoom is false so
      // UpdateDataWindowTimes keeps that span.
      DateTime nProposedWindowTail = atMousePos - timeSpan;
      bool nRepetitionFlag = true;
      // Both drag flags are raised while positions and the window are updated, and ResetDragState
      // clears them right after.
      ItsTailDragState = nRepetitionFlag;
      ItsHeadDragState = nRepetitionFlag;
      ItsWaterfallPlaybackView.ItsHeadPosition = e.Y;
      ItsLastCalculatedHeadPosition = e.Y;
      ItsWaterfallPlaybackView.ItsTailPosition = CalculateMousePositionFromTime(nProposedWindowTail);
      ItsLastCalculatedTailPosition = ItsWaterfallPlaybackView.ItsTailPosition;
      UpdateDataWindowTimes(nProposedWindowTail, atMousePos, false);
      
      ResetDragState();
      ItsWaterfallPlaybackView.Invalidate();

      UnilyticsWrapper("Mouse Wheel Zoom");
    }

    /// <summary>
    /// Sends the interaction name and the session's live flag as an asynchronous analytics event.
    /// </summary>
    private void UnilyticsWrapper(string interaction)
    {
      uniLogger.LogAsync(
              @"Normal Mouse Interactions - Waterfall",
              new Dictionary<string, string>
              {
                { "Interaction", interaction },
                { "LiveSession", MySweepDeviceSessionInfo.ItsLiveFlag.ToString() }
              },
              null);
    }

    /// <summary>
    /// Classifies the press in order, and a note under the cursor wins and ends the handler. A spot
    /// over both the tail and head grips starts a head-only drag; then come the tail grip, the head
    /// grip, and the frame itself (both flags, moving the whole window). Last, the area outside the
    /// frame starts a new-window selection.
    /// </summary>
    private void Visualization_MouseDownEventHandler(object sender, MouseEventArgs mouseEventArgs)
    {
      ItsMouseDownYPos = mouseEventArgs.Location.Y;
      ItsSelectingNewWindowFlag = false;

      // Check if mouse is over an existing Note
      Note nNote = ItsWaterfallPlaybackView.FetchNoteAtPoint(mouseEventArgs.Location);
      if (nNote != null)
      {
        ItsSelectedNote = nNote;
        _eventAggregator.GetEvent<NoteSelectedEvent>().Publish(nNote);
        return;
      }

      if (ItsWaterfallPlaybackView.PointIsOverMoveableTail(mouseEventArgs.Location) && ItsWaterfallPlaybackView.PointIsOverHead(mouseEventArgs.Location))
      {
        ItsHeadDragState = true;
      }
      else if (ItsWaterfallPlaybackView.PointIsOverMoveableTail(mouseEventArgs.Location))
      {
        ItsTailDragState = true;
      }
      else if (ItsWaterfallPlaybackView.PointIsOverHead(mouseEventArgs.Location))
      {
        ItsHeadDragState = true;
      }
      else if (ItsWaterfallPlaybackView.PointIsOverMoveableTimeFrame(mouseEventArgs.Location))
      {
        ItsHeadDragState = true;
        ItsTailDragState = true;
      }
      else if (ItsWaterfallPlaybackView.PointIsOutsideMoveableTimeFrame(mouseEventArgs.Location))
      {
        ItsSelectingNewWindowFlag = true;
      }
    }

    /// <summary>
    /// Cancels drags and proposals without applying them; the selecting flag stays set until the
    /// next press, release or double click.
    /// </summary>
    private void Visualization_MouseLeaveEventHandler(object sender, EventArgs e)
    {
      ResetDragState();
      ItsWaterfallPlaybackView.Invalidate();
    }

    private void ResetDragState()
    {
      ItsHeadDragState = false;
      ItsTailDragState = false;
      ItsProposingNewWindowFlag = false;
      ItsWaterfallPlaybackView.ItsProposingNewDataWindow = false;
    }

    /// <summary>
    /// Finishes the gesture in order. It publishes a held note, then adds a note at the head time
    /// over the add-note control, or at the clicked time on a right click inside the model range.
    /// Last, it applies a proposed new window, or otherwise a head or tail drag.
    /// </summary>
    private void Visualization_MouseUpEventHandler(object sender, MouseEventArgs e)
    {
      ItsSelectingNewWindowFlag = false;
      // Read before the drag flags are reset later in this handler, because the result depends on
      // ItsHeadDragState.
      DateTime ItsTempHead = CalculateHeadActiveUpdatedDate();

      if ((ItsSelectedNote != null))
      {
        _eventAggregator.GetEvent<NoteAddedOrModifiedEvent>().Publish(ItsSelectedNote);
        ItsSelectedNote = null;
      }

      if (ItsWaterfallPlaybackView.PointIsOverAddNote(e.Location))
      {
        ModifyNoteController nModifyNoteController = Diagnostics.IoC.DependencyInjection.Instance.ItsKernel.Get<ModifyNoteController>();
        nModifyNoteController.AddNewNote(ItsTempHead);
      }
      else if (e.Button == MouseButtons.Right)
      {
        Point mousePos = ItsMousePos;
        DateTime atMousePosition = CalculateTimeAtMousePosition(mousePos.Y);
        if (atMousePosition <= ItsDataModel.GetUnifiedHeadTime() && atMousePosition >= ItsDataModel.GetUnifiedTailTime())
        {
          ItsModifyNoteController.AddNewNote(atMousePosition);
        }
      }

      // apply the proposed new time frame if one was selected
      if (ItsProposingNewWindowFlag)
      {
        // The proposed pixels become the cached and displayed positions before conversion to
        // times. Zoom is true, so the window span becomes the selected range.
        ItsLastCalculatedHeadPosition = ItsWaterfallPlaybackView.ItsProposedHeadPosition;
        ItsLastCalculatedTailPosition = ItsWaterfallPlaybackView.ItsProposedTailPosition;
        UpdateHeadPosition(ItsLastCalculatedHeadPosition);
        UpdateTailPosition(ItsLastCalculatedTailPosition);
        DateTime nProposedHead = CalculateTimeAtMousePosition(ItsWaterfallPlaybackView.ItsProposedHeadPosition);
        DateTime nProposedTail = CalculateTimeAtMousePosition(ItsWaterfallPlaybackView.ItsProposedTailPosition);
        UpdateTimeFrameFromHeadAndTailPosition(nProposedHead, nProposedTail, true);

        UnilyticsWrapper("Mouse Up Selecting New Time Frame");
        return;
      }

      // apply the changes if a drag is in progress
      if (!(ItsHeadDragState || ItsTailDragState))
      {
        return;
      }

      // Nothing is applied while the data window has no head time.
      if (DataWindowProvider.ItsDataWindow.ItsHeadTime == DateTime.MinValue) return;
      DateTime ItsTempTail = CalculateTailActiveUpdatedDate();

      // Zoom is true only when exactly one of head or tail was dragged. A whole-frame drag keeps
      // the current span and only shifts the head.
      UpdateTimeFrameFromHeadAndTailPosition(ItsTempHead, ItsTempTail, !(ItsHeadDragState == ItsTailDragState));

      UnilyticsWrapper("Mouse Up Dragging Time Frame");
    }

    /// <summary>
    /// Only live sessions can be beyond the head; for other sessions this returns false.
    /// </summary>
    private bool IsBeyondHeadDateTime(DateTime dateTime)
    {
      return MySweepDeviceSessionInfo.ItsLiveFlag
             && dateTime >= ItsDataModel.GetUnifiedHeadTime();
    }

    /// <summary>
    /// A head at or past the live model head is clamped to it and resumes play-to-current; any
    /// other head pauses playback. Both cases then update the window and end the drag.
    /// </summary>
    private void UpdateTimeFrameFromHeadAndTailPosition(
        DateTime proposedHeadPosition,
        DateTime proposedTailPosition,
        bool zoom)
    {
      if (IsBeyondHeadDateTime(proposedHeadPosition))
      {
        proposedHeadPosition = ItsDataModel.GetUnifiedHeadTime();
        _eventAggregator.GetEvent<PlayerStateChangedEvent>().Publish(new CommandChangedEventArgs(PlayerState.PlayToCurrent, "Waterfall Time Frame"));
      }
      else
      {
        _eventAggregator.GetEvent<PlayerStateChangedEvent>().Publish(new CommandChangedEventArgs(PlayerState.Paused, "Waterfall Time Frame"));
      }

      UpdateDataWindowTimes(proposedTailPosition, proposedHeadPosition, zoom);

      ResetDragState();
      ItsWaterfallPlaybackView.Invalidate();
    }

    /// <summary>
    /// The data player receives the head time and a span; the tail argument only matters when
    /// zooming. With zoom, a head at 65 s and tail at 60 s give 5 s, which is raised to the 10 s
    /// minimum. Without zoom, the window's current span is kept.
    /// </summary>
    private void UpdateDataWindowTimes(DateTime tailTime, DateTime headTime, bool zoom)
    {
      TimeSpan nMinimumTimeSpan = new TimeSpan(0, 0, 10);
      TimeSpan nTimeSpan = DataWindowProvider.ItsDataWindow.ItsTimeSpan;
      if (zoom)
      {
        nTimeSpan = headTime - tailTime;
        if (nTimeSpan < nMinimumTimeSpan)
        {
          nTimeSpan = nMinimumTimeSpan;
        }
      }

      ItsDataPlayer.UpdateDataWindowTimesImmediate(headTime, nTimeSpan);
      // The playback controls show the same span that was sent to the player.
      ItsPlaybackControlsView.SetTimespan(nTimeSpan);
    }

    /// <summary>
    /// Moves the held note to the time under the mouse, clamped to the model range. It publishes
    /// NoteStateChangedEvent only when the timestamp actually changes, and that event makes
    /// WaterfallRefreshItsEvent repaint the view.
    /// </summary>
    private void UpdateSelectedNoteTime()
    {
      if (ItsSelectedNote == null)
      {
        return;
      }

      DateTime nHeadTime = ItsDataModel.GetUnifiedHeadTime();
      DateTime nTailTime = ItsDataModel.GetUnifiedTailTime();
      DateTime nTestTime = CalculateTimeAtMousePosition(ItsMousePos.Y);

      if (nTestTime > nHeadTime)
      {
        nTestTime = nHeadTime;
      }
      else if (nTestTime < nTailTime)
      {
        nTestTime = nTailTime;
      }

      if (ItsSelectedNote.ItsTimeStamp == nTestTime)
      {
        return;
      }

      ItsSelectedNote.ItsTimeStamp = nTestTime;

      _eventAggregator.GetEvent<NoteStateChangedEvent>().Publish(EventArgs.Empty);
    }

    #endregion

    #region Head and Tail Position management

    /// <summary>
    /// Call this method after model time has changed
    /// </summary>
    protected override void CalculateHeadAndTailPositions()
    {
      if (ItsDataModel == null)
      {
        return;
      }

      // Each calculation runs on its own thread-pool task. The parameterless overloads refresh the
      // cached last positions, and the lock-and-flag guards make an overlapping call return the
      // previous value.
      Task.Factory.StartNew(new Action(UpdateHeadPosition));
      Task.Factory.StartNew(new Action(UpdateTailPosition));
    }

    /// <summary>
    /// Writes the computed pixel to the view; mouse move calls this during drags, and mouse up
    /// calls it when applying a proposed window.
    /// </summary>
    internal virtual void UpdateHeadPosition(int nPosition)
    {
      ItsWaterfallPlaybackView.ItsHeadPosition = nPosition;
    }

    internal virtual void UpdateTailPosition(int nPosition)
    {
      ItsWaterfallPlaybackView.ItsTailPosition = nPosition;
    }

    private void UpdateHeadPosition()
    {
      CalculateHeadPosition();
    }

    private void UpdateTailPosition()
    {
      CalculateTailPosition();
    }

    #endregion
  }
}
