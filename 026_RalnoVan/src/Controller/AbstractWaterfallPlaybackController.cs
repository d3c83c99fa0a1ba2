/*
 * Drives a playback waterfall. On top of the base class's refresh loop, it feeds live sweep
 * batches into the line collection, and it rebuilds that collection from the data model's full
 * tail-to-head range whenever a data model arrives or Reconfigure runs. A background thread copies
 * the static last-calculated head and tail positions into the playback view every half second.
 * Event handlers recompute those positions through the overridable CalculateHeadAndTailPositions
 * unless a drag is in progress. Player command changes recolour the view and set the force-pause
 * flag, and Dispose stops both threads and removes the subscriptions made here and in the base
 * class.
 */
using System;
using RalnoVan.Chrome;
using RalnoVan.Diagnostics.IoC;
using Ninject;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RalnoVan.Enum;
using RalnoVan.Event;
using RalnoVan.Infrastructure.Events;
using static RalnoVan.Infrastructure.IoC;
using RalnoVan.Interface;
using RalnoVan.Model;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Events;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.View;
using RalnoVan.Model.TimeWindow;
using DataWindowAlteredEventArgs = RalnoVan.Model.Events.DataWindowAlteredEventArgs;
using PlayerState = RalnoVan.View.PlayerState;

namespace RalnoVan.Controller {
    /// <summary>
    /// Represents the presenter in a Model-View-Presenter architecture for a waterfall view.
    /// </summary>
    public abstract class AbstractWaterfallPlaybackController : AbstractWaterfallController {
        #region Private fields

        //  A thread used to periodically calculate the head and tail positions of the displayed subset
        //  of data
        private Thread itsHeadAndTailPositionCalculatorThread;

        /// <summary>
        /// Resolved from the kernel in a field initializer, which runs before the base constructor,
        /// so it exists before the base class subscribes events or starts its refresh thread.
        /// </summary>
        private StyleProvider ItsStyleProvider = DependencyInjection.Instance.ItsKernel.Get<StyleProvider>();

        #region Subscription Token fields

        /// <summary>
        /// Each token is kept so UnsubscribeFromEvents can remove exactly the subscription it came
        /// from.
        /// </summary>
        private SubscriptionToken itsDataWindowWispyDataAlteredEventToken;
        private SubscriptionToken itsDataWindowAlteredEventToken;
        private SubscriptionToken itsCommandChangedEventToken;
        private SubscriptionToken itsColorSchemeChangedEventToken;
        private SubscriptionToken itsNoteSelectedEventToken;
        private SubscriptionToken itsSessionDataAvailableEventToken;

        #endregion Subscription Token fields

        private IDataPlayer itsDataPlayer;
        private bool itsForcePause = false;
        /// <summary>
        /// These fields are static, so the drag states and the last calculated positions are shared
        /// by every instance of every subclass, and whichever controller recalculates last sets
        /// what all of them show.
        /// </summary>
        private static bool itsHeadDragState = false;
        private static int itsLastCalculatedHeadPosition = 0;
        private static int itsLastCalculatedTailPosition = 0;
        private PlaybackUserControl itsPlaybackControlsView;
        private static bool itsTailDragState;
        private WaterfallPlaybackView itsWaterfallPlaybackView;

        #endregion

        /// <summary>
        /// Read through on each access, so after a color scheme change the next lookup already
        /// returns the new scheme.
        /// </summary>
        internal protected AbstractColorScheme ItsColorScheme {
            get { return ItsStyleProvider.ItsDisplayColorScheme; }
        }

        /// <summary>
        /// Gets or sets the IDataPlayer that will be controlled by this presenter.
        /// </summary>
        protected IDataPlayer ItsDataPlayer {
            get {
                return itsDataPlayer;
            }
            set {
                itsDataPlayer = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the player should pause itself immediately after moving the tail or
        /// head.
        /// </summary>
        protected bool ItsForcePause {
            get {
                return itsForcePause;
            }
            set {
                itsForcePause = value;
            }
        }

        internal static bool ItsHeadDragState {
            get {
                return itsHeadDragState;
            }
            set {
                itsHeadDragState = value;
            }
        }

        protected static int ItsLastCalculatedHeadPosition {
            get {
                return itsLastCalculatedHeadPosition;
            }
            set {
                itsLastCalculatedHeadPosition = value;
            }
        }

        protected static int ItsLastCalculatedTailPosition {
            get {
                return itsLastCalculatedTailPosition;
            }
            set {
                itsLastCalculatedTailPosition = value;
            }
        }

        /// <summary>
        /// Gets or sets the model representing the visible controls for this presenter.
        /// </summary>
        public PlaybackUserControl ItsPlaybackControlsView {
            get {
                return itsPlaybackControlsView;
            }
            protected set {
                itsPlaybackControlsView = value;
            }
        }

        internal static bool ItsTailDragState {
            get {
                return itsTailDragState;
            }
            set {
                itsTailDragState = value;
            }
        }

        /// <summary>
        /// Gets or sets the WaterfallPlaybackView object in which the waterfall is displayed.
        /// </summary>
        protected WaterfallPlaybackView ItsWaterfallPlaybackView {
            get {
                return itsWaterfallPlaybackView;
            }
            set {
                itsWaterfallPlaybackView = value;
            }
        }

        #region Constructors

        /// <summary>
        /// Creates a new controller to control the provided IWaterfallView object.
        /// </summary>
        protected AbstractWaterfallPlaybackController(IEventAggregator eventAggregator) : base(eventAggregator)
        {
            // Runs after the base constructor, so the refresh thread is running and the line
            // collection exists by now. The calculator thread starts before any playback view is
            // set, which SetHeadAndTailPositions handles by returning early.
            InitializeHeadAndTailPositionCalculatorThread();
            SubscribeToEvents();
        }

        #endregion Constructors

        #region AbstractWaterfallController Members

        /// <summary>
        /// Release all resources.
        /// </summary>
        public override void Dispose() {
            // Base disposal first removes the base class's two subscriptions and aborts its
            // refresh thread, then this class removes its own six.
            base.Dispose();
            UnsubscribeFromEvents();
            // The interrupt surfaces as ThreadInterruptedException at the loop's next Sleep and
            // breaks it. If the thread has not ended within 500 ms, it is aborted.
            itsHeadAndTailPositionCalculatorThread.Interrupt();
            if (!itsHeadAndTailPositionCalculatorThread.Join(500)) {
                itsHeadAndTailPositionCalculatorThread.Abort();
            }
        }

        #endregion AbstractWaterfallController Members

        #region Private methods

        private void SubscribeToEvents()
        {
            this.itsSessionDataAvailableEventToken = this._eventAggregator.GetEvent<SessionDataAvailableEvent>().Subscribe(SweepDeviceManager_SweepReadEvent, true);
            this.itsDataWindowWispyDataAlteredEventToken = _eventAggregator.GetEvent<SweepDataAlteredEvent>().Subscribe(DataWindow_WispyDataAlteredEvent, true);
            this.itsDataWindowAlteredEventToken = this._eventAggregator.GetEvent<DataWindowAlteredEvent>().Subscribe(DataWindow_DataWindowAlteredEvent, true);
            this.itsCommandChangedEventToken = this._eventAggregator.GetEvent<CommandChangedEvent>().Subscribe(DataPlayer_CommandChangedEvent);
            this.itsColorSchemeChangedEventToken = this._eventAggregator.GetEvent<ColorSchemeChangedEvent>().Subscribe(RefreshColors);
            itsNoteSelectedEventToken = this._eventAggregator.GetEvent<NoteSelectedEvent>().Subscribe(SelectNote);
        }

        private void UnsubscribeFromEvents()
        {
            this._eventAggregator.GetEvent<SessionDataAvailableEvent>().Unsubscribe(this.itsSessionDataAvailableEventToken);
            _eventAggregator.GetEvent<SweepDataAlteredEvent>().Unsubscribe(this.itsDataWindowWispyDataAlteredEventToken);
            this._eventAggregator.GetEvent<DataWindowAlteredEvent>().Unsubscribe(this.itsDataWindowAlteredEventToken);
            this._eventAggregator.GetEvent<CommandChangedEvent>().Unsubscribe(this.itsCommandChangedEventToken);
            this._eventAggregator.GetEvent<ColorSchemeChangedEvent>().Unsubscribe(this.itsColorSchemeChangedEventToken);
            this._eventAggregator.GetEvent<NoteSelectedEvent>().Unsubscribe(this.itsNoteSelectedEventToken);
        }

        /// <summary>
        /// The casts require the attached view to be a WaterfallView. Refresh redraws it so the
        /// selected note shows at once.
        /// </summary>
        private void SelectNote(Note note)
        {
            ((WaterfallView)this.ItsWaterfallView).ItsSelectedNote = note;
            ((WaterfallView)this.ItsWaterfallView).Refresh();
        }

        private void RefreshColors(EventArgs e)
        {
            ItsWaterfallPlaybackView.ResetColorScheme();
            ItsPlaybackControlsView.ResetColorScheme();
            // Rebuilds the data definition on the event's thread. If the refresh loop is already
            // mid-update, the base class's updating flag makes this call return without doing
            // anything.
            UpdateWaterfallView();
        }

        private void InitializeHeadAndTailPositionCalculatorThread()
        {
            itsHeadAndTailPositionCalculatorThread = new Thread(CalculateAndSetHeadAndTailPositions)
            {
                Name = "Head and Tail Position Calculator"
            };
            itsHeadAndTailPositionCalculatorThread.Start();
        }

        /// <summary>
        /// The loop ends only through an interrupt; any other exception from
        /// SetHeadAndTailPositions is not caught here.
        /// </summary>
        private void CalculateAndSetHeadAndTailPositions()
        {
            while (true)
            {
                try {
                    SetHeadAndTailPositions();
                    Thread.Sleep(500);
                }
                catch(ThreadInterruptedException)
                {
                    break;
                }
            }
        }
        #endregion Private methods

        #region Protected methods

        /// <summary>
        /// The base version does nothing, so the markers move only if a subclass overrides it to
        /// set ItsLastCalculatedHeadPosition and ItsLastCalculatedTailPosition, which the
        /// calculator thread then pushes to the view.
        /// </summary>
        protected virtual void CalculateHeadAndTailPositions() {
        }

        protected void SetHeadAndTailPositions()
        {
            if (ItsWaterfallPlaybackView == null)
            {
                return;
            }
            ItsWaterfallPlaybackView.ItsHeadPosition = ItsLastCalculatedHeadPosition;
            ItsWaterfallPlaybackView.ItsTailPosition = ItsLastCalculatedTailPosition;
        }

        protected void SweepDeviceManager_SweepReadEvent(SessionData sessionData)
        {
            var newData = sessionData.ItsDataElements;
            // Batches from any other session are dropped, so a controller only draws its own
            // device's sweeps.
            if (!sessionData.ItsSessionInfo.Equals(MySweepDeviceSessionInfo))
            {
                return;
            }
            // Positions are recalculated before the new data is added, and this is skipped while
            // either marker is being dragged.
            if (!ItsHeadDragState && !ItsTailDragState)
            {
                CalculateHeadAndTailPositions();
            }
            UpdateWaterfallData(newData);
        }

        protected void DataWindow_WispyDataAlteredEvent(DataWindowDataEventArgs<IDataElement> e) {
            if (!e.ItsSessionInfo.Equals(MySweepDeviceSessionInfo)) {
                return;
            }

            // dont recalc my head and tail positions if we're dragging either of them, because 1) we want that position to remain where the mouse still is and 2) the drag code does its own calcing before they drag
            if(!ItsHeadDragState && !ItsTailDragState) {
                CalculateHeadAndTailPositions();
            }
        }

        protected void DataWindow_DataWindowAlteredEvent(DataWindowAlteredEventArgs e) {
            if (!e.ItsSessionInfo.Equals(MySweepDeviceSessionInfo)) {
                return;
            }

            // if we are rewinding
            if (ItsDataPlayer.ItsCurrentCommand.ItsState == RalnoVan.Enum.PlayerState.Rewind) {
                // In any other player state this event leaves the markers as they are.
                CalculateHeadAndTailPositions();
            }
        }

        /// <summary>
        /// Changes the waterfall's state color to based on an updated DataPlayerCommand.
        /// </summary>
        protected virtual void DataPlayer_CommandChangedEvent(CommandChangedEventArgs e) {
            // Reset on every command, so the flag is true only while the latest command is Paused.
            ItsForcePause = false;
            // PlayerState here is the View enum from the alias, not the Enum one tested in
            // DataWindow_DataWindowAlteredEvent.
            switch (e.ItsPlayerState) {
                case PlayerState.Play:
                case PlayerState.PlayToCurrent:
                    ItsWaterfallPlaybackView.ItsStateColor = ItsColorScheme.ItsTimespanPlayColor;
                    break;
                case PlayerState.FastForward:
                    ItsWaterfallPlaybackView.ItsStateColor = ItsColorScheme.ItsTimespanFastForwardColor;
                    break;
                case PlayerState.Paused:
                    ItsWaterfallPlaybackView.ItsStateColor = ItsColorScheme.ItsTimespanPauseColor;
                    ItsForcePause = true;
                    break;
                // These states change no color. Any value outside all listed cases throws.
                case PlayerState.Stopped:
                case PlayerState.SettingTimeSpan:
                case PlayerState.MovingHead:
                case PlayerState.ResettingTail:
                case PlayerState.Rewind:
                case PlayerState.Resume:
                case PlayerState.Refresh:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("e.ItsPlayerState", string.Format(@"ItsPlayerState {0} is not defined.", e.ItsPlayerState));
            }
        }

        public override void Reconfigure() {
            // The base clears the view's data definition first, so the view drops the old image
            // before the collection is rebuilt.
            base.Reconfigure();
            // Example: a tail 300 s before the head gives a 5-minute range, which is positive, so
            // every element in it is reloaded. Equal times give zero, and the new collection stays
            // empty.
            var totalDataRange = ItsDataModel.GetUnifiedHeadTime() - ItsDataModel.GetUnifiedTailTime();
            var session = GetSessionInfoFromDataModel();

            ItsWaterfallPlaybackView.ItsNotes = session.ItsNotes;

            // A fresh collection for the current session, capped at 400 lines and compressing when
            // full, the same settings the base constructor uses.
            ItsWaterfallLineCollection = new WaterfallLineCollection(session) {
                ItsMaxLines = MAX_WATERFALL_LINES,
                CompressAtMaxLines = true
            };

            if (totalDataRange > new TimeSpan(0)) {
                var dataElements = GetDataElements(session);
                UpdateWaterfallData(dataElements);
            }
        }

        #endregion Protected methods

        /// <summary>
        /// The notes come from the data model's current session, not from the incoming collection.
        /// </summary>
        public void PerformWaterfallPlaybackSwap(WaterfallLineCollection waterfallLineCollection) {
            ItsWaterfallPlaybackView.ItsNotes = GetSessionInfoFromDataModel().ItsNotes;
            this.ItsWaterfallLineCollection = waterfallLineCollection;
        }

        /// <summary>Alias the main form swaps the two waterfalls' lines by; setting goes through PerformWaterfallPlaybackSwap.</summary>
        public WaterfallLineCollection Lines { get { return ItsWaterfallLineCollection; } set { PerformWaterfallPlaybackSwap(value); } }

        protected IEnumerable<IDataElement> GetDataElements(SweepDeviceSessionInfo newSession) {
            // Always the full unified tail-to-head range of the data model.
            return ItsDataModel.GetDataElements(newSession, ItsDataModel.GetUnifiedTailTime(), ItsDataModel.GetUnifiedHeadTime());
        }

        protected override void OnPostDataModelAvailable() {
            // A newly provided data model triggers a full rebuild. The base handler has already
            // stored it in ItsDataModel before calling this.
            Reconfigure();
        }
    }
}
