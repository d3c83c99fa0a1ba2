/*
 * Keeps three in-memory lists of sweep data elements, one each for spectrum, UX strength and UX
 * quality sweeps, and reports changes by publishing a SweepDataAlteredEvent with added elements,
 * removed elements, the session and a count. In live mode a background thread polls the data model
 * every 50 ms, appends elements newer than the last one held, trims those older than the selected
 * time span and publishes both sets. A capture selector range change, once _setupComplete is true,
 * either switches to view mode while scanning or back-fills older elements when not, then
 * publishes each session's elements in the range. The live thread and event handlers share the
 * lists, and most changes to them run under _elementLock. StartCollectLiveData,
 * StopCollectLiveData and Dispose control the live thread's lifetime.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Models;
using RalnoVan.Tonic.Common;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.Tonic.Common.Models;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.Infrastructure.Helpers;

namespace RalnoVan.Inssider.Services
{
    [Export(typeof(ISweepDataWindowService))]
    public partial class TonicSweepDataWindowService : ISweepDataWindowService, IDisposable
    {
        /// <summary>
        /// When true, the live loop exits at its next check and range updates publish only the
        /// queried elements with an empty removed set. OnTimeRangeChanged sets it while scanning
        /// and StartCollectLiveData clears it.
        /// </summary>
        private bool _viewState;
        private bool _canSelectTimeSpan;
        private bool _elementsLoaded;
        private bool _setupComplete;
        /// <summary>
        /// Width of the kept window: RemoveExpiredElements drops elements older than the newest
        /// element's date minus this span.
        /// </summary>
        private TimeSpan _selectedTimeSpan;
        /// <summary>
        /// Value of _selectedTimeSpan before the last UpdateSelectedTimeSpan call, so a range
        /// change can tell whether the span was changed.
        /// </summary>
        private TimeSpan _previouslySelectedTimeSpan;
        private readonly IEventAggregator _eventAggregator;
        private readonly IWsxDataModel _dataModel;
        private readonly ScanningStateModel _scanningStateModel;
        /// <summary>
        /// Shared by the live thread and event handlers around reads and changes of the element
        /// lists.
        /// </summary>
        private readonly object _elementLock;
        /// <summary>
        /// Replaced on each StartCollectLiveData and set to null by StopLiveDataThread after the
        /// thread has been stopped.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        internal Thread LiveThread;
        /// <summary>
        /// Each list is kept oldest first, because live updates only append elements dated after
        /// the last one held; GetElementForType picks the list by sweep type.
        /// </summary>
        private readonly List<SweepDataElement> _nSweepDataElements;
        private readonly List<SweepDataElement> _uxStrengthSweepDataElements;
        private readonly List<SweepDataElement> _uxQualitySweepDataElements;

        /// <summary>
        /// Initializes a new instance of the <see cref="TonicSweepDataWindowService"/> class.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="dataModel">The Model.</param>
        /// <param name="scanningStateModel">State of the scanning.</param>
        [ImportingConstructor]
        public TonicSweepDataWindowService(IEventAggregator eventAggregator, IWsxDataModel dataModel, ScanningStateModel scanningStateModel)
        {
            _eventAggregator = eventAggregator;
            _dataModel = dataModel;
            _scanningStateModel = scanningStateModel;
            _elementLock = new object();
            _nSweepDataElements = new List<SweepDataElement>();
            _uxStrengthSweepDataElements = new List<SweepDataElement>();
            _uxQualitySweepDataElements = new List<SweepDataElement>();
            _viewState = false;
            // Subscribing in the constructor makes the handlers active as soon as the instance is
            // created.
            Subscribe();
        }

        /// <summary>
        /// Subscribes to events
        /// </summary>
        private void Subscribe()
        {
            _eventAggregator.GetEvent<RalnoVan.WiFi.Core.Events.LiveStatusChangedEvent>().Subscribe(OnLiveStatusChanged);
            _eventAggregator.GetEvent<SweepDeviceStateChangedEvent>().Subscribe(OnSweepDeviceStateChanged);
            _eventAggregator.GetEvent<ClearAllDataRequestEvent>().Subscribe(OnClearAllData);
            _eventAggregator.GetEvent<CaptureSelectorTimeRangeChangedEvent>().Subscribe(OnTimeRangeChanged);
        }

        /// <summary>
        /// Called when [clear all data].
        /// </summary>
        /// <param name="e">Unused</param>
        private void OnClearAllData(EventArgs e)
        {
            // Taking the lock keeps the live thread from appending or trimming while the lists are
            // emptied.
            lock (_elementLock)
            {
                ClearElementCollections();
            }
        }

        /// <summary>
        /// Reloads the sweep data of each session type when the capture selector range changes.
        /// </summary>
        /// <param name="sessionSelector">The selected time range.</param>
        private void OnTimeRangeChanged(CaptureSelectorTimeRangeChangedEventArgs sessionSelector)
        {
            if (!_setupComplete)
            {
                return;
            }

            DateTime end = sessionSelector.EndTime;
            bool isScanning = _scanningStateModel.IsScanning;

            ISessionInfo strengthSession;
            ISessionInfo uxStrengthSession;
            ISessionInfo uxQualitySession;
            DateTime start;

            // While scanning, view mode stops the live loop, the last session of each sweep type
            // in Sessions is used instead of the current ones, and the whole selector range is
            // queried without touching the stored lists.
            if (isScanning)
            {
                _viewState = true;
                IEnumerable<ISessionInfo> sessions = _dataModel.Sessions;
                strengthSession = sessions.LastOrDefault(info => info.WiFiSweepType() == WifiSweepInstanceType.SPECTRUM);
                uxStrengthSession = sessions.LastOrDefault(info => info.WiFiSweepType() == WifiSweepInstanceType.UX_STRENGTH);
                uxQualitySession = sessions.LastOrDefault(info => info.WiFiSweepType() == WifiSweepInstanceType.UX_QUALITY);
                start = sessionSelector.StartTime;
            }
            else
            {
                strengthSession = _dataModel.CurrentSpectrumSession;
                uxStrengthSession = _dataModel.CurrentUxStrengthSession;
                uxQualitySession = _dataModel.CurrentUxQualitySession;

                // With an unchanged span, start equals end, so GetDataForSession returns an empty
                // list and nothing is back-filled or published as added.
                if (_selectedTimeSpan == _previouslySelectedTimeSpan)
                {
                    start = end;
                }
                else
                {
                    // Pushes the start back by the previous span and 1 ms more; for a selector
                    // start of 10:05:00 and a previous span of 5 minutes the query starts at
                    // 09:59:59.999.
                    start = sessionSelector.StartTime.Subtract(_previouslySelectedTimeSpan).AddMilliseconds(-1.0);
                }

                UpdateElementsForSpectrumSession(strengthSession, start, end);
                UpdateElementsForSpectrumSession(uxStrengthSession, start, end);
                UpdateElementsForSpectrumSession(uxQualitySession, start, end);
            }

            // Runs in both branches; when not scanning it queries the same range again, so the
            // back-filled elements are published as added together with whatever trimming removed.
            UpdateElementsForSession(strengthSession, start, end);
            UpdateElementsForSession(uxStrengthSession, start, end);
            UpdateElementsForSession(uxQualitySession, start, end);
        }

        /// <summary>
        /// Updates the elements for session.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="start">The start.</param>
        /// <param name="end">The end.</param>
        private void UpdateElementsForSession(ISessionInfo session, DateTime start, DateTime end)
        {
            if (session == null)
            {
                return;
            }

            List<SweepDataElement> currentElements = GetDataForSession(session, start, end);
            // Despite its name, this holds the elements trimmed from the stored list, and it is
            // passed in the removed slot of the event; in view mode nothing is trimmed.
            List<SweepDataElement> newElements = _viewState ? new List<SweepDataElement>() : PopulateNewElements(session);

            // PopulateNewElements has already trimmed the list, so the count is taken after
            // trimming; in view mode it is just the number of queried elements.
            int numberOfElements = _viewState ? currentElements.Count : PopulateNewElementsForSession(session);
            PublishSweepDataSetEvent(currentElements, newElements, session, numberOfElements);
        }

        /// <summary>
        /// Updates the selected time span.
        /// </summary>
        /// <param name="timeSpan">The Time Span.</param>
        public void UpdateSelectedTimeSpan(TimeSpan timeSpan)
        {
            // Keeps the old value so OnTimeRangeChanged can compare it with the new one and size
            // its back-fill query.
            _previouslySelectedTimeSpan = _selectedTimeSpan;
            _selectedTimeSpan = timeSpan;
        }

        /// <summary>
        /// Gets the data for session.
        /// </summary>
        /// <param name="session">The information about the session.</param>
        /// <param name="operationStartTime">The start time.</param>
        /// <param name="operationEndTime">The end time.</param>
        /// <returns>The list of new elements for the session.</returns>
        private List<SweepDataElement> GetDataForSession(ISessionInfo session, DateTime operationStartTime, DateTime operationEndTime)
        {
            List<SweepDataElement> elements = new List<SweepDataElement>();
            if (session == null)
            {
                return elements;
            }

            // Equal bounds skip the data model query and yield an empty list.
            if (operationStartTime != operationEndTime)
            {
                elements = _dataModel.GetSessionElements(session, operationStartTime, operationEndTime).ToList();
            }

            return elements;
        }

        /// <summary>
        /// Removes the elements of a session that fall outside of the selected time span.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>The elements that were removed.</returns>
        private List<SweepDataElement> PopulateNewElements(ISessionInfo session)
        {
            if (session == null)
            {
                return new List<SweepDataElement>();
            }

            // The stored list for the session's type is trimmed in place, and only the removed
            // elements are returned.
            List<SweepDataElement> newElements = GetElementForType(session);
            return RemoveExpiredElements(newElements);
        }

        /// <summary>
        /// Populates the number of elements based on type of session.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns>The number of elements in a session.</returns>
        private int PopulateNewElementsForSession(ISessionInfo session)
        {
            if (session == null)
            {
                return 0;
            }

            // A sweep type outside the three handled ones has no list, which counts as zero
            // elements.
            List<SweepDataElement> newElements = GetElementForType(session);
            if (newElements == null)
            {
                return 0;
            }

            return newElements.Count;
        }

        /// <summary>
        /// Inserts the elements of the given range in front of the session's elements.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="start">The start.</param>
        /// <param name="end">The end.</param>
        private void UpdateElementsForSpectrumSession(ISessionInfo session, DateTime start, DateTime end)
        {
            if (session == null)
            {
                return;
            }

            List<SweepDataElement> rangeElements = GetDataForSession(session, start, end);
            if (rangeElements == null)
            {
                return;
            }

            List<SweepDataElement> elements = GetElementForType(session);
            if (rangeElements.Count > 0 && elements != null)
            {
                // Elements of the range are put in front of the stored ones, since the back-filled
                // range starts before the window already held.
                elements.InsertRange(0, rangeElements);
            }
        }

        /// <summary>
        /// Stops the live data thread.
        /// </summary>
        private void StopLiveDataThread()
        {
            // With no thread, or one that has already finished, nothing is cancelled or cleared.
            if (LiveThread == null || !LiveThread.IsAlive)
            {
                return;
            }

            if (_cancellationTokenSource != null)
            {
                // Cancelling ends the loop in CollectLiveData at its next check, after the current
                // sleep and updates.
                _cancellationTokenSource.Cancel();
            }

            // Waits up to 600 ms for the loop to exit before aborting the thread.
            if (!LiveThread.Join(600))
            {
                LiveThread.Abort();
            }

            // Clearing both lets StartCollectLiveData begin again with a new thread and token
            // source.
            LiveThread = null;
            _cancellationTokenSource = null;
        }

        /// <summary>
        /// Removes the elements that are older than the selected time span.
        /// </summary>
        /// <param name="elements">The elements.</param>
        /// <returns>The removed elements.</returns>
        private List<SweepDataElement> RemoveExpiredElements(List<SweepDataElement> elements)
        {
            List<SweepDataElement> removedElements = new List<SweepDataElement>();
            if (elements.IsNullOrEmpty())
            {
                return removedElements;
            }

            // The window is measured from the newest non-null element's date, not from the current
            // time.
            SweepDataElement lastElement = elements.LastOrDefault(element => element != null);
            if (lastElement == null)
            {
                return removedElements;
            }

            DateTime lastDate = lastElement.Date;
            lock (_elementLock)
            {
                // With a last date of 10:10:00 and a 5 minute span the cutoff is 10:05:00, and
                // elements are removed from the front while their Date is earlier; this relies on
                // oldest-first order and stops at the first element inside the window or at a
                // null.
                while (elements.Any() && elements.First() != null && elements.First().Date < lastDate.Subtract(_selectedTimeSpan))
                {
                    removedElements.Add(elements.First());
                    elements.RemoveAt(0);
                }

                // A null at the front stops the loop above, so nulls are removed separately
                // afterward.
                elements.RemoveAll(element => element == null);
            }

            return removedElements;
        }

        /// <summary>
        /// Adds the newest data of a session to its elements.
        /// </summary>
        /// <param name="activeSession">The active session.</param>
        private void UpdateElements(ISessionInfo activeSession)
        {
            if (activeSession == null)
            {
                return;
            }

            List<SweepDataElement> elements = GetElementForType(activeSession);
            // An empty list is filled from the session's start; otherwise the query begins 1 ms
            // after the last held element, so that element is not fetched again.
            DateTime start = activeSession.StartTime;

            lock (_elementLock)
            {
                if (elements != null && elements.Count > 0)
                {
                    SweepDataElement lastElement = elements.LastOrDefault(element => element != null);
                    if (lastElement != null)
                    {
                        start = lastElement.Date.AddMilliseconds(1.0);
                    }
                }
            }

            DateTime end = _dataModel.GetSessionEndTime(activeSession);
            // An end at or before the start means the session has nothing newer to add.
            if (end <= start)
            {
                return;
            }

            // This query runs between the two locked sections, so the lock is not held during the
            // data model call.
            List<SweepDataElement> newElements = _dataModel.GetSessionElements(activeSession, start, end).ToList();

            lock (_elementLock)
            {
                foreach (SweepDataElement element in newElements)
                {
                    if (element != null && elements != null)
                    {
                        elements.Add(element);
                    }
                }

                if (elements != null)
                {
                    elements.RemoveAll(element => element == null);
                }
            }

            List<SweepDataElement> removedElements = RemoveExpiredElements(elements);
            // Publishes the fetched elements as added, the trimmed ones as removed, and the size
            // of the stored list after both steps.
            PublishSweepDataSetEvent(newElements, removedElements, activeSession, elements.Count);
        }

        /// <summary>
        /// Maps the session's sweep type to its stored list and returns that list itself, which
        /// callers change in place; any other type or a null session yields null.
        /// </summary>
        private List<SweepDataElement> GetElementForType(ISessionInfo session)
        {
            if (session == null)
            {
                return null;
            }

            List<SweepDataElement> elements = null;

            switch (session.WiFiSweepType())
            {
                case WifiSweepInstanceType.SPECTRUM:
                    elements = _nSweepDataElements;
                    break;
                case WifiSweepInstanceType.UX_STRENGTH:
                    elements = _uxStrengthSweepDataElements;
                    break;
                case WifiSweepInstanceType.UX_QUALITY:
                    elements = _uxQualitySweepDataElements;
                    break;
            }

            return elements;
        }

        private void PublishSweepDataSetEvent(List<SweepDataElement> newElements, List<SweepDataElement> removedElements, ISessionInfo session, int count)
        {
            if (session == null || newElements == null || removedElements == null)
            {
                return;
            }

            // Publishing on a thread pool task means the caller, live thread or event handler,
            // does not wait for subscribers; the lists passed are ones built by the callers, not
            // the stored lists.
            Task.Run(() => _eventAggregator.GetEvent<SweepDataAlteredEvent>().Publish(new SweepDataAlteredEventArgs<SweepDataElement>(newElements, removedElements, session, count)));
        }

        /// <summary>
        /// Collects the live data.
        /// </summary>
        private void CollectLiveData()
        {
            // The local copy keeps the loop working on its own token source after
            // StopLiveDataThread sets the field to null, and it still sees the cancellation.
            CancellationTokenSource cancellationTokenSource = _cancellationTokenSource;
            while (cancellationTokenSource != null && !cancellationTokenSource.IsCancellationRequested && !_viewState)
            {
                Thread.Sleep(50);

                // For extended spectrum sweeps only the UX quality session is polled; for any
                // other sweep type the spectrum and UX strength sessions are polled.
                if (_scanningStateModel.SelectedSweepType == WifiSweepInstanceType.SPECTRUM_EXTENDED)
                {
                    UpdateElements(_dataModel.CurrentUxQualitySession);
                }
                else
                {
                    UpdateElements(_dataModel.CurrentSpectrumSession);
                    UpdateElements(_dataModel.CurrentUxStrengthSession);
                }
            }
        }

        /// <summary>
        /// Clears the element collections.
        /// </summary>
        public void ClearElementCollections()
        {
            // Takes no lock itself; OnClearAllData calls it under _elementLock.
            _nSweepDataElements.Clear();
            _uxStrengthSweepDataElements.Clear();
            _uxQualitySweepDataElements.Clear();
        }

        /// <summary>
        /// Starts the live data.
        /// </summary>
        public void StartCollectLiveData()
        {
            // Stopping any running thread first leaves at most one live loop, and clearing view
            // mode lets the new loop's condition hold.
            StopLiveDataThread();
            _viewState = false;
            // The token source is created before the thread starts, so the loop's copy of it is
            // not null.
            _cancellationTokenSource = new CancellationTokenSource();
            LiveThread = new Thread(CollectLiveData);
            LiveThread.Start();
        }

        /// <summary>
        /// Stops the live data.
        /// </summary>
        public void StopCollectLiveData()
        {
            StopLiveDataThread();
        }

        /// <summary>
        /// Stop Showing Live Data
        /// </summary>
        public void Dispose()
        {
            // Stops the live thread the same way StopCollectLiveData does.
            StopLiveDataThread();
        }
    }
}
