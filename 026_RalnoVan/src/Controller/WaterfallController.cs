/*
 * Keeps a waterfall view in step with sweep data and supplies image snapshots of it for reports.
 * The constructor subscribes to aggregator events, and the handlers route them along two paths.
 * Data-window and session changes rebuild the line collection from the current data window and
 * replay all cloned data into it. Incremental sweep data is appended to the existing collection
 * instead. Both paths run under itsSet1Lock so a full rebuild and an append never interleave,
 * while the collection's own ItsDataLock guards its replacement and trimming.
 */
namespace RalnoVan.Controller
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using RalnoVan.Chrome;
    using RalnoVan.Diagnostics;
    using RalnoVan.Event;
    using RalnoVan.Infrastructure.Events;
    using RalnoVan.Infrastructure.Windows.Helpers;
    using RalnoVan.Model;
    using RalnoVan.Model.Events;
    using RalnoVan.Model.Interface;
    using RalnoVan.Provisioning;
    using RalnoVan.ReportBuilder;
    using RalnoVan.ReportBuilder.Enum;
    using RalnoVan.ReportBuilder.Interface;
    using IReportable = RalnoVan.ReportBuilder.Interface.IReportable;
    using ReportData = RalnoVan.ReportBuilder.ReportData;
    using RalnoVan.Resources.Properties;
    using RalnoVan.SweepDeviceBase.Events;
    using RalnoVan.SweepDeviceBase.Models;
    using RalnoVan.Interface;
    using RalnoVan.View;
    using RalnoVan.WiFi;
    using Settings = RalnoVan.Settings.Properties.Settings;

    public partial class WaterfallController : AbstractWaterfallController, IReportable
    {
        protected ApplicationProperties ItsApplicationProperties { get; set; }
        public bool ItsShowInAddToReportFlag { get; private set; }
        public ReportData ItsReportData { get; private set; }
        /// <summary>
        /// Held around every full repopulation and incremental append so a rebuild cannot swap the
        /// line collection while new data is being added.
        /// </summary>
        private readonly object itsSet1Lock = new object();
        /// <summary>
        /// Each token is kept so CleanupEvents can remove exactly the subscription made in
        /// AddEvents.
        /// </summary>
        private SubscriptionToken activeSessionSwappedToken;
        private SubscriptionToken sweepDataAlteredToken;
        private SubscriptionToken dataWindowAlteredToken;
        private SubscriptionToken colorSchemeChangedToken;
        private SubscriptionToken noteStateChangedToken;
        private SubscriptionToken noteSelectedToken;
        private SubscriptionToken markerChangedToken;

        /// <summary>
        /// The view must be assigned before InitializeWaterfallView, because SetupReportData reads
        /// the view's Name for the report title.
        /// </summary>
        public WaterfallController(
            IApplicationProperties properties,
            WaterfallView waterfallView,
            IEventAggregator eventAggregator)
            : base(eventAggregator)
        {
            ItsApplicationProperties = properties as ApplicationProperties;
            ItsWaterfallView = waterfallView;

            InitializeWaterfallView();
            AddEvents();
        }

        /// <summary>
        /// The base class is disposed first, then the aggregator subscriptions are removed.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            Trace.TraceInformation(fw.crv(3832));
            CleanupEvents();
        }

        private void AddEvents()
        {
            _eventAggregator.GetEvent<UpdateFrequencyAxisEvent>().Subscribe(UpdateFrequencyAxis);
            // The three events share one handler name; overload resolution binds each to the
            // overload whose parameter matches that event's payload type.
            dataWindowAlteredToken = _eventAggregator.GetEvent<DataWindowAlteredEvent>().Subscribe(ReconfigureAndRepopulateWaterfallView);
            sweepDataAlteredToken = _eventAggregator.GetEvent<SweepDataAlteredEvent>().Subscribe(ReconfigureAndRepopulateWaterfallView);
            activeSessionSwappedToken = _eventAggregator.GetEvent<ActiveSessionSwappedEvent>().Subscribe(ReconfigureAndRepopulateWaterfallView);
            colorSchemeChangedToken = _eventAggregator.GetEvent<ColorSchemeChangedEvent>().Subscribe(HandleColorSchemeChanged);
            noteStateChangedToken = _eventAggregator.GetEvent<NoteStateChangedEvent>().Subscribe(HandleNoteStateChanged);
            noteSelectedToken = _eventAggregator.GetEvent<NoteSelectedEvent>().Subscribe(HandleNoteSelected);
            markerChangedToken = _eventAggregator.GetEvent<MarkerChangedEvent>().Subscribe(HandleMarkerChanged);
        }

        private void CleanupEvents()
        {
            _eventAggregator.GetEvent<DataWindowAlteredEvent>().Unsubscribe(dataWindowAlteredToken);
            _eventAggregator.GetEvent<SweepDataAlteredEvent>().Unsubscribe(sweepDataAlteredToken);
            _eventAggregator.GetEvent<ActiveSessionSwappedEvent>().Unsubscribe(activeSessionSwappedToken);
            _eventAggregator.GetEvent<ColorSchemeChangedEvent>().Unsubscribe(colorSchemeChangedToken);
            _eventAggregator.GetEvent<NoteStateChangedEvent>().Unsubscribe(noteStateChangedToken);
            _eventAggregator.GetEvent<NoteSelectedEvent>().Unsubscribe(noteSelectedToken);
            _eventAggregator.GetEvent<MarkerChangedEvent>().Unsubscribe(markerChangedToken);
        }

        private void InitializeWaterfallView()
        {
            // MinValue marks that no data has arrived yet, so the first report timestamp is built
            // from it.
            ItsHeadTime = DateTime.MinValue;
            SetupReportData();
        }

        /// <summary>
        /// Refreshes the report timestamp from the newest line's time, then draws the view at the
        /// requested size. In trial mode two watermark lines are added at 26.5 and 13 points;
        /// otherwise null is passed and no watermark is drawn.
        /// </summary>
        public Image GetCurrentViewSnapshotForReport(int width, int height)
        {
            ItsReportData.ItsTimestamp = ItsHeadTime.ToLongTimeString();
            var watermarkTextDefinitions = ItsApplicationProperties.ItsTrialFlag
                ? new[]
                  {
                      new WatermarkTextDefinition(
                          LocalizedValueResolver.Localize(fw.crv(3869)),
                          26.5f),
                      new WatermarkTextDefinition(
                          LocalizedValueResolver.Localize(fw.crv(4087)),
                          13f)
                  }
                : null;

            return ItsWaterfallView.DrawCustomGraph(width, height, watermarkTextDefinitions);
        }

        /// <summary>
        /// The line collection is rebuilt for the current data window before the base class
        /// reconfigures, so the base works on the new collection.
        /// </summary>
        public override void Reconfigure()
        {
            TryChangeWaterfallLinesDuration();
            base.Reconfigure();
        }

        public void UpdateFrequencyAxis(FrequencyAxisRedrawEventArgs e)
        {
            ItsWaterfallView.ItsXAxisStyle = e.Style;
            UpdateFrequencyDescriptor();
        }

        public void UpdateReportDescription(string userDescription)
        {
            // Persisting the text lets SetupReportData restore it in later sessions.
            Settings.Default.WaterfallViewUserDescription = userDescription;
            ItsReportData.ItsUserDescription = userDescription;
        }

        /// <summary>
        /// Trims lines older than the window. Oldest lines sit at the end, so removal pops from the
        /// tail. For example, with head 12:00:10 and span 10 s the cutoff is 12:00:00, and tail
        /// lines stamped 11:59:58 are removed until the tail is at or after the cutoff.
        /// </summary>
        protected override void RemoveOldWaterfallDataFromWaterfallLineCollectionAsNeeded()
        {
            lock (ItsWaterfallLineCollection.ItsDataLock)
            {
                if (ItsWaterfallLineCollection == null)
                    return;

                if (this.ItsWaterfallLineCollection.Count == 0)
                    return;

                var oldestWatewrfallLine = ItsHeadTime - ItsTimeSpan;

                while (ItsWaterfallLineCollection.Count > 0
                    && ItsWaterfallLineCollection[this.ItsWaterfallLineCollection.Count - 1].Timestamp < oldestWatewrfallLine)
                {
                    ItsWaterfallLineCollection.RemoveAt(this.ItsWaterfallLineCollection.Count - 1);
                }
            }
        }

        protected override void UpdateWaterfallData(IEnumerable<IDataElement> data)
        {
            base.UpdateWaterfallData(data);
            // After the base appends data, the view's time axis is rebuilt from the updated head
            // time and span.
            TimeDescriptor timeDescriptor = new TimeDescriptor(ItsHeadTime, ItsTimeSpan);
            ItsWaterfallView.ItsTimeDescriptor = timeDescriptor;
        }

        private void ResetWaterfallLineCollectionState()
        {
            ItsWaterfallLineCollection.ResetAggregationState();
        }

        private void ReconfigureAndRepopulateWaterfallView(DataWindowAlteredEventArgs dataWindowAlteredEventArgs)
        {
            // Events for inactive sessions are ignored, and so is an active session with no data
            // elements, which leaves nothing to replay.
            if (!dataWindowAlteredEventArgs.ItsSessionInfo.Equals(ItsDataModel.ItsActiveSession))
                return;

            if (!ItsDataModel.ActiveSessionHasDataElements())
                return;

            lock (itsSet1Lock)
            {
                DataRepopulateFromScratch();
            }
        }

        /// <summary>
        /// Incremental path: only data for the session this controller shows is appended, without
        /// rebuilding the collection.
        /// </summary>
        private void ReconfigureAndRepopulateWaterfallView(DataWindowDataEventArgs<IDataElement> dataWindowAlteredEventArgs)
        {
            if (!dataWindowAlteredEventArgs.ItsSessionInfo.Equals(this.MySweepDeviceSessionInfo))
                return;

            lock (itsSet1Lock)
            {
                this.UpdateWaterfallData(dataWindowAlteredEventArgs.AddedData);
            }
        }

        protected override void OnPostDataModelAvailable()
        {
            this.Reconfigure();
            UpdateFrequencyDescriptor();
        }

        /// <summary>
        /// Builds the frequency axis from the session's points per sweep and its frequency range.
        /// With no session, or the NULL sentinel, the view keeps its current descriptor.
        /// </summary>
        private void UpdateFrequencyDescriptor()
        {
            var session = MySweepDeviceSessionInfo;
            if (SweepDeviceSessionInfo.NULL.Equals(session) || session == null)
                return;
            FrequencyDescriptor fd = new FrequencyDescriptor(){
                ItsNumberOfFrequencyPoints = session.ItsReadingsPerSweep,
                ItsMinFrequencyMhz = session.ItsMinFrequencyMhz,
                ItsMaxFrequencyMhz = session.ItsMaxFrequencyMhz,
            };
            this.ItsWaterfallView.ItsFrequencyDescriptor = fd;
        }

        /// <summary>
        /// Notes are drawn by the view, so a state change only needs a repaint.
        /// </summary>
        private void HandleNoteStateChanged(EventArgs eventArgs)
        {
            ((WaterfallView)ItsWaterfallView).Refresh();
        }

        /// <summary>
        /// The selection is stored on the view before the repaint so the new note is drawn as
        /// selected.
        /// </summary>
        private void HandleNoteSelected(Note selectedNote)
        {
            ((WaterfallView)ItsWaterfallView).ItsSelectedNote = selectedNote;
            ((WaterfallView)ItsWaterfallView).Refresh();
        }

        private void HandleMarkerChanged(EventArgs eventArgs)
        {
            ((WaterfallView)ItsWaterfallView).Refresh();
        }

        /// <summary>
        /// The scheme is reset first so the view update that follows draws with the new colors.
        /// </summary>
        private void HandleColorSchemeChanged(EventArgs eventArgs)
        {
            ((WaterfallView)ItsWaterfallView).ResetColorScheme();
            this.UpdateWaterfallView();
        }

        private void SetupReportData()
        {
            ReportData reportData = new ReportData
                                    {
                                        ItsBaseName = ItsWaterfallView.Name,
                                        ItsTitle = ItsWaterfallView.Name,
                                        ItsReportBlockType = ReportBlockTypeEnum.Image,
                                        ItsDefaultDescription = RalnoVan.Resources.Properties.Resources.WaterfallViewDefaultDescription,
                                        ItsTimestamp = ItsHeadTime.ToLongTimeString()
                                    };

            string desc = Settings.Default.WaterfallViewUserDescription;

            // An empty or missing saved description falls back to the default resource text.
            reportData.ItsUserDescription = string.IsNullOrEmpty(desc)
                                                ? reportData.ItsDefaultDescription
                                                : desc;
            ItsReportData = reportData;
            // Marks the view as ready to be offered when adding items to a report.
            ItsShowInAddToReportFlag = true;
        }

        /// <summary>
        /// Replaces the line collection with one sized for the current data window. The window is
        /// split into 400 slices that each become one line. For a 10-minute window of 6,000,000,000
        /// ticks, each line covers 15,000,000 ticks (1.5 s), and ItsMaxLines is ceil(6,000,000,000
        /// / 15,000,000) = 400.
        /// </summary>
        private void TryChangeWaterfallLinesDuration()
        {
            lock (ItsWaterfallLineCollection.ItsDataLock)
            {
                TimeSpan windowTimeSpan = DataWindowProvider.ItsDataWindow.ItsTimeSpan;

                long oldWindowTimeSpanTicks =
                    windowTimeSpan.Ticks;

                TimeSpan newAvgFiltTime;

                // We use this timespan to decimate data
                newAvgFiltTime = TimeSpan.FromTicks(oldWindowTimeSpanTicks / 400L);

                // The new collection and the view's notes both come from the active session, so
                // they match whatever session is current at rebuild time.
                var s = GetSessionInfoFromDataModel();

                ((WaterfallView)ItsWaterfallView).ItsNotes = s.ItsNotes;

                ItsWaterfallLineCollection = new WaterfallLineCollection(s)
                                             {
                                                 ItsTimePerWaterfallLine = newAvgFiltTime,
                                                 ItsMaxLines = (int)Math.Ceiling((double)oldWindowTimeSpanTicks / newAvgFiltTime.Ticks),
                                             };
                // A fresh collection starts with cleared aggregation state, so no partial line
                // from earlier data carries over.
                ResetWaterfallLineCollectionState();
            }
        }

        /// <summary>
        /// The collection must be rebuilt before the data is cloned and replayed; otherwise old
        /// lines would mix with the replayed ones.
        /// </summary>
        private void DataRepopulateFromScratch()
        {
            TryChangeWaterfallLinesDuration();
            IEnumerable<IDataElement> data = DataWindowProvider.ItsDataWindow.GetClonedData(MySweepDeviceSessionInfo);
            UpdateWaterfallData(data);
        }

        /// <summary>
        /// A session map change reconfigures, replays all data under the set lock, then refreshes
        /// the frequency axis for the possibly new session.
        /// </summary>
        protected override void DataModel_SessionMapChangedEvent(SessionStateContainer sessionStateContainer)
        {
            Reconfigure();

            lock (itsSet1Lock)
            {
                DataRepopulateFromScratch();
            }

            UpdateFrequencyDescriptor();
        }

        /// <summary>
        /// Same sequence as the session map handler, used when the active session is swapped.
        /// </summary>
        private void ReconfigureAndRepopulateWaterfallView(SessionStateContainer sessionStateContainer)
        {
            Reconfigure();

            lock (itsSet1Lock)
            {
                DataRepopulateFromScratch();
            }

            UpdateFrequencyDescriptor();
        }

        /// <summary>
        /// With no data model yet, the NULL sentinel is returned so callers can test for it instead
        /// of null.
        /// </summary>
        protected override SweepDeviceSessionInfo GetSessionInfoFromDataModel()
        {
            if (ItsDataModel == null)
                return SweepDeviceSessionInfo.NULL;

            return (SweepDeviceSessionInfo)ItsDataModel.ItsActiveSession;
        }
    }
}
