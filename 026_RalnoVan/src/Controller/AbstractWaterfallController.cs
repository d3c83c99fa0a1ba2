using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Utilities;
using RalnoVan.Interface;
using RalnoVan.Model;
using RalnoVan.Model.Events;
using RalnoVan.Model.Interface;
using RalnoVan.SweepDeviceBase.Models;
using RalnoVan.WiSpy.Enums;
using HardwareVersion = RalnoVan.WiSpy.Enums.HardwareVersion;

namespace RalnoVan.Controller {
    /// <summary>
    /// This presenter manages the display and export of continuously updating waterfall information. 
    /// </summary>
    public abstract class AbstractWaterfallController : IDisposable {
        /// <summary>
        /// The maximum number of lines the waterfall will hold.  At 1 second per line, this is 6 minutes and 40 seconds.
        /// </summary>
        protected const int MAX_WATERFALL_LINES = 400;

        #region Private fields
        /// <summary>
        /// Guards ItsWaterfallLineCollection and the view's data definition between the
        /// data-arrival and refresh paths.
        /// </summary>
        private readonly object ItsLock = new object();
        // Thread that constantly updates the WaterfallView.
        private Thread ItsWaterfallViewRefreshThread;
        // Because I don't want two threads updating the view at the same time.
        private readonly object ItsViewLock = new object();
        // Thread-locking, strictly for caching purposes. I want to make sure a thread isn't compiling more data while we're clearing out the old store, etc.
        private bool ItsWaterfallViewIsUpdating;
        // The last set of WaterfallViewData downloaded and formatted to get rid of time down the line. 
        private WaterfallDataDefinition ItsPreviousWaterfallData;
        #endregion

        protected IEventAggregator _eventAggregator;

        #region Public properties

        private Bitmap itsCurrentWaterfallBitmap;
        /// <summary>
        /// Gets the current waterfall image as a bitmap.
        /// </summary>
        public Bitmap ItsCurrentWaterfallBitmap {
            get {
                return itsCurrentWaterfallBitmap;
            }
            protected set {
                itsCurrentWaterfallBitmap = value;
            }
        }

        private IDataModel itsDataModel;
        /// <summary>
        /// Gets or sets the DataModel whose data will be obtained and displayed by this presenter.
        /// </summary>
        protected IDataModel ItsDataModel {
            get {
                return itsDataModel;
            }
            set {
                itsDataModel = value;
            }
        }

        private DateTime itsHeadTime;
        /// <summary>
        /// Gets or sets the time of the last item in the waterfall (i.e. bottom row).
        /// </summary>
        protected DateTime ItsHeadTime {
            get {
                return itsHeadTime;
            }
            set {
                itsHeadTime = value;
            }
        }

        private TimeSpan itsTimeSpan;
        /// <summary>
        /// Gets or sets the total timespan of the waterfall.
        /// </summary>
        protected TimeSpan ItsTimeSpan {
            get {
                return itsTimeSpan;
            }
            set {
                itsTimeSpan = value;
            }
        }

        private WaterfallLineCollection itsWaterfallLineCollection;
        /// <summary>
        /// Gets or sets the actual collection of WaterfallLine objects.  Each WaterfallLine represents one row of pixels
        /// in the waterfall.
        /// </summary>
        public WaterfallLineCollection ItsWaterfallLineCollection {
            get {
                return itsWaterfallLineCollection;
            }
            protected set {
                itsWaterfallLineCollection = value;
            }
        }

        private IWaterfallView itsWaterfallView;
        /// <summary>
        /// Gets or sets the IWaterfallView object in which the waterfall is displayed.
        /// </summary>
        protected IWaterfallView ItsWaterfallView {
            get {
                return itsWaterfallView;
            }
            set {
                itsWaterfallView = value;
            }
        }

        /// <summary>
        /// Gets the sweep device session info object represented by these waterfall data.
        /// </summary>
        protected SweepDeviceSessionInfo MySweepDeviceSessionInfo {
            get {
                return ItsWaterfallLineCollection.ItsSweepDeviceSessionInfo;
            }
        }

        #endregion Public properties
        
        #region Constructors

        /// <summary>
        /// Create a new controller for continuous waterfall updating.
        /// </summary>
        protected AbstractWaterfallController(IEventAggregator eventAggregator) {
            _eventAggregator = eventAggregator;
            // Subscribes before the thread starts, and the thread starts before the line
            // collection exists. Until the collection is assigned, the refresh thread depends on
            // the view still being null.
            SubscribeToEvents();
            SetupWaterfallUpdateThread();
        }
        #endregion Constructors

        #region Event handlers
        private void SubscribeToEvents() {
            _eventAggregator.GetEvent<DataModelProviderEvent>().Subscribe(OnDataModelAvailable);
            _eventAggregator.GetEvent<RalnoVan.Model.Events.SessionMapChangedEvent>().Subscribe(DataModel_SessionMapChangedEvent);
        }

        private void UnsubscribeFromEvents() {
            _eventAggregator.GetEvent<DataModelProviderEvent>().Unsubscribe(OnDataModelAvailable);
            _eventAggregator.GetEvent<RalnoVan.Model.Events.SessionMapChangedEvent>().Unsubscribe(DataModel_SessionMapChangedEvent);
        }
        #endregion
        #region Private methods
        private void SetupWaterfallUpdateThread() {
            if (ItsWaterfallViewRefreshThread != null) {
                ItsWaterfallViewRefreshThread.Abort();
                ItsWaterfallViewRefreshThread = null;
            }
            ItsWaterfallViewRefreshThread = new Thread(WaterfallViewRefreshThreadWork) {
                                                                                            Name = "Waterfall View Update Thread"
                                                                                        };
            ItsWaterfallViewRefreshThread.Start();
            // GetSessionInfoFromDataModel is abstract and runs here from the base constructor,
            // before the subclass constructor body has run.
            ItsWaterfallLineCollection = new WaterfallLineCollection(GetSessionInfoFromDataModel()) {
                                                                                                        ItsMaxLines = MAX_WATERFALL_LINES,
                                                                                                        CompressAtMaxLines = true
                                                                                                    };
        }

        private void CloseWaterfallUpdateThread() {
            if (ItsWaterfallViewRefreshThread != null) {
                ItsWaterfallViewRefreshThread.Abort();
            }

            ItsWaterfallViewRefreshThread = null;
        }

        /// <summary>
        /// Runs for the life of the controller and is ended only by Abort from Dispose or a
        /// restart. Each pass starts a view update on the thread pool and waits one second, so a
        /// slow update can overlap the next tick. The updating flag in UpdateWaterfallView turns
        /// the overlapping call away.
        /// </summary>
        private void WaterfallViewRefreshThreadWork() {
            while (true)
            {
                // only refresh while a waterfall view is attached
                if (this.ItsWaterfallView != null)
                {
                    Task.Factory.StartNew(UpdateWaterfallView);
                }
                Thread.Sleep(1000);
            }
        }
        #endregion
        #region IDisposable Implementation
        /// <summary>
        /// Dispose of managed resources owned by this controller.
        /// </summary>
        public virtual void Dispose() {
            UnsubscribeFromEvents();
            CloseWaterfallUpdateThread();
        }
        #endregion IDisposable Implementation
        #region Event Handlers
        private void OnDataModelAvailable(DataModelProviderEventArgs e) {
            this.ItsDataModel = e.ItsDataModel;
            OnPostDataModelAvailable();
        }
        #endregion Event Handlers
        #region AbstractWaterfallController Implementation
        /// <summary>
        /// Reconfigures the presenter to reflect a change in settings.
        /// </summary>
        public virtual void Reconfigure() {
            lock (ItsLock) {
                ItsWaterfallView.ItsWaterfallDataDefinition = null;
            }
        }
        #endregion AbstractWaterfallController Implementation

        /// <summary>
        /// subclass implements this to deal with the fact that we just updated our waterfall line collection
        /// </summary>
        protected virtual void RemoveOldWaterfallDataFromWaterfallLineCollectionAsNeeded() {
        }

        #region Protected methods
        /// <summary>
        /// The head time and time span are captured even when data is null, so the window values
        /// stay current.
        /// </summary>
        protected virtual void UpdateWaterfallData(IEnumerable<IDataElement> data) {
            // the datamodels information is likely updated when this is called
            // so store data from it before touching the waterfall line collection
            var headTime = DataWindowProvider.ItsDataWindow.ItsHeadTime;
            ItsHeadTime = headTime;
            var timeSpan = DataWindowProvider.ItsDataWindow.ItsTimeSpan;
            ItsTimeSpan = timeSpan;

            if (data == null) {
                return;
            }

            // Elements that are not SweepDataElement become null entries in the sequence; they are
            // not filtered out.
            IEnumerable<SweepDataElement> llenMeEnum = from d in data select d as SweepDataElement;

            lock (ItsLock) {
                ItsWaterfallLineCollection.AddSweeps(llenMeEnum);

                // while inside the lock, the subclass can do stuff that is smart for them to do while locked in regards to the waterfall collection
                RemoveOldWaterfallDataFromWaterfallLineCollectionAsNeeded();
            }
        }

        /// <summary>
        /// Rebuilds the display data from the line collection and hands it to the view. It is
        /// called from the refresh thread, from a pool task and from colour changes, so it can be
        /// entered concurrently. Only one call does the work at a time; the rest return at once.
        /// </summary>
        protected void UpdateWaterfallView()
        {
            try
            {
                // Test-and-set under the view lock, so two callers cannot both see the flag as
                // false and start a rebuild together.
                lock (ItsViewLock)
                {
                    if (ItsWaterfallViewIsUpdating)
                    {
                        return;
                    }

                    ItsWaterfallViewIsUpdating = true;
                }

                // With no session there is nothing to map. The flag must be cleared on every early
                // return, or all later refreshes would be skipped for good.
                if (Equals(MySweepDeviceSessionInfo, SweepDeviceSessionInfo.NULL))
                {
                    ItsWaterfallViewIsUpdating = false;
                    return;
                }

                var hardwareVersion = MySweepDeviceSessionInfo.ItsHardwareVersion;
                // This is the RSSI value searched for in the lookup table to find the ceiling
                // index. The two named WiFi hardware versions search for -36 instead of -35.
                var wifiExpectedNoiseFloorRssiValue = -35f;
                if (hardwareVersion == HardwareVersion.WiFiAnalyzer || hardwareVersion == HardwareVersion.WiFiManagement)
                {
                    wifiExpectedNoiseFloorRssiValue = -36f;
                }
                var itemsPerSweep = MySweepDeviceSessionInfo.ItsReadingsPerSweep;
                var rssiToAmpLookupTable = MySweepDeviceSessionInfo.ItsRssiToAmpLookupTable;
                var expectedNoiseFloorRssi = MySweepDeviceSessionInfo.ItsExpectedNoiseFloorRssi;
                // BinarySearch needs the lookup table sorted ascending. On an exact hit it returns
                // that index. Otherwise it returns a negative value, and only the WiFi hardware
                // versions resolve that to a nearest index. For other hardware the ceiling stays
                // negative.
                var expectedCeilingRssi = Array.BinarySearch(MySweepDeviceSessionInfo.ItsRssiToAmpLookupTable, wifiExpectedNoiseFloorRssiValue);
                if (expectedCeilingRssi < 0)
                {
                    // bitwise complement of result is index of first element greater than key
                    if (hardwareVersion == HardwareVersion.WiFiAnalyzer || hardwareVersion == HardwareVersion.WiFiManagement)
                    {
                        int index = ~expectedCeilingRssi;
                        if (index >= MySweepDeviceSessionInfo.ItsRssiToAmpLookupTable.Length)
                        {
                            // The key is above every table entry, so the last index is used.
                            expectedCeilingRssi = MySweepDeviceSessionInfo.ItsRssiToAmpLookupTable.Length - 1;
                        }
                        else
                        {
                            // When index is 0 the key is below every entry. In that case
                            // expectedCeilingRssi keeps its negative value.
                            if (index != 0)
                            {
                                var smaller = index - 1;
                                float smallerVal = MySweepDeviceSessionInfo.ItsRssiToAmpLookupTable[smaller];
                                float largerVal = MySweepDeviceSessionInfo.ItsRssiToAmpLookupTable[index];
                                // Picks the closer neighbour, and a tie goes to the smaller index.
                                // Example: table values ...-37, -34... with key -35 gives
                                // distances 2 and 1, so the larger index wins.
                                expectedCeilingRssi = Math.Abs(smallerVal - wifiExpectedNoiseFloorRssiValue) <= Math.Abs(largerVal - wifiExpectedNoiseFloorRssiValue) ? smaller : index;
                            }
                        }

                    }
                }

                // Holds the same lock as UpdateWaterfallData, so lines cannot be added or removed
                // while they are read.
                lock (ItsLock)
                {
                    // Looks for the lowest last-reading RSSI that is still above the expected
                    // floor, starting from the ceiling. If one is found it becomes the new floor,
                    // and the ceiling stays as it is.
                    int highestRssiSeenInAnyWl = expectedCeilingRssi;
                    foreach (var wl in ItsWaterfallLineCollection)
                    {
                        // dirty hacky to check last element only to see if its higher, but the rows are so huge now (on the order of 3k items) that youll never notice and the user will never release the mouse in its current state anyways .... sometime
                        if (wl.Rssi.Any())
                        {
                            // Only each line's last reading is checked, not the whole row.
                            int lastItemRssi = wl.Rssi[wl.Rssi.Count() - 1];
                            if (lastItemRssi < highestRssiSeenInAnyWl && lastItemRssi > expectedNoiseFloorRssi)
                            {
                                highestRssiSeenInAnyWl = lastItemRssi;
                            }
                        }
                    }
                    if (highestRssiSeenInAnyWl < expectedCeilingRssi)
                    {
                        expectedNoiseFloorRssi = highestRssiSeenInAnyWl; // we're assuming that the ceiling and floor differ by about the same value in all cases, so we only reconsider the bottom end
                    }

                    ItsPreviousWaterfallData = new WaterfallDataDefinition
                                                    {
                                                        ItsNumberOfWaterfallLines = ItsWaterfallLineCollection.Count,
                                                        ItsMaxWaterfallLines = ItsWaterfallLineCollection.ItsMaxLines,
                                                        ItsDeviceModelReadingsPerSweep = itemsPerSweep,
                                                        ItsRssiMap = new List<int[]>(),
                                                        ItsAmplitudeMap = new List<float[]>(),
                                                        ItsExpectedNoiseFloorRssi = expectedNoiseFloorRssi,
                                                        ItsExpectedCeilingRssi = expectedCeilingRssi
                                                    };

                    for (var i = 0; i < ItsWaterfallLineCollection.Count; i++) {
                        var rssiValues = ItsWaterfallLineCollection[i].Rssi;

                        ItsPreviousWaterfallData.ItsRssiMap.Add(new Int32[rssiValues.Count()]);
                        ItsPreviousWaterfallData.ItsAmplitudeMap.Add(new Single[rssiValues.Count()]);

                        // A line shorter than the device's readings per sweep ends the rebuild.
                        // The view keeps its earlier data, and the partly built definition is not
                        // passed on.
                        if (rssiValues.Length < itemsPerSweep) {
                            ItsWaterfallViewIsUpdating = false;
                            return;
                        }

                        for(var j = 0; j < rssiValues.Count(); j++) {
                            ItsPreviousWaterfallData.ItsRssiMap[i][j] = rssiValues[j];
                        }

                        for(var j = 0; j < rssiValues.Count(); j++) {
                            // RSSI values outside the table bounds are mapped through index 0
                            // instead of throwing.
                            ItsPreviousWaterfallData.ItsAmplitudeMap[i][j] = rssiToAmpLookupTable[rssiValues[j] < 0 || rssiValues[j] >= rssiToAmpLookupTable.Length ? 0 : rssiValues[j]];
                        }
                    }
                }
                // set the data
                ItsWaterfallView.ItsWaterfallDataDefinition = ItsPreviousWaterfallData;
                lock (ItsViewLock)
                {
                    ItsWaterfallViewIsUpdating = false;
                }
            }
            catch(System.OutOfMemoryException)
            {
                lock (ItsViewLock)
                {
                    ItsWaterfallViewIsUpdating = false;
                }
                GC.Collect();
            }
            catch
            {
                lock (ItsViewLock)
                {
                    ItsWaterfallViewIsUpdating = false;
                }
                throw;
            }
        }

        /// <summary>
        /// gets the session info so we know what device we're about to start showing
        /// </summary>
        /// <returns></returns>
        protected abstract SweepDeviceSessionInfo GetSessionInfoFromDataModel();

        /// <summary>
        /// subclass has the chance to be notified of this event -> a new DataModel is available
        /// </summary>
        protected abstract void OnPostDataModelAvailable();

        protected abstract void DataModel_SessionMapChangedEvent(SessionStateContainer sessionStateContainer);
        #endregion Protected methods
    }
}
