/*
 * Keeps a time-sorted series of radio signal dBm readings for the selected BSSID and draws it as
 * one line graph bitmap. Any scanning state change first drops event subscriptions, the selected
 * BSSID and the series. On entering timeline view, the series is rebuilt from the BSSID's time
 * segments on a worker thread. Channel and ESSID update events are then subscribed, and each
 * appends the current reading when its timestamp is new. One lock object guards the series,
 * because the rebuild, the event handlers and graph creation can touch it from different threads.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.NetworksPresenter.Windows.Drawing;
using RalnoVan.WiFi.Core;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Models;
using RalnoVan.WiSpy.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    [Export]
    public class RadioSignalOverTimeViewModel : BaseSignalOverTimeViewModel
    {
        #region Properties

        public IBssidDetails ItsBssidDetails
        {
            get { return bssidInfo; }
            set { bssidInfo = value; }
        }

        #endregion Properties

        #region Fields

        private readonly IEventAggregator eventAggregator;
        private IBssidDetails bssidInfo;
        private SubscriptionToken channelUpdatedToken;
        private SubscriptionToken essidUpdatedToken;
        /// <summary>
        /// Keyed by recording time. SortedList rejects duplicate keys, so each timestamp holds
        /// exactly one reading.
        /// </summary>
        private SortedList<DateTime, float> itsEssidDataOverTimeList; //Save data for essid
        /// <summary>
        /// Set on entering timeline view, and true when the scanner type is WiFi. In that mode the
        /// rebuild skips segments with connection strength of zero or below, and ESSID updates are
        /// ignored.
        /// </summary>
        private bool ItsWifiOnlyMode;

        /// <summary>
        /// Every read or write of itsEssidDataOverTimeList's contents is taken under this lock.
        /// </summary>
        private readonly object itsEssidDataOverTimeListLockObject;

        #endregion Fields

        #region Constructors

        [ImportingConstructor]
        public RadioSignalOverTimeViewModel(IEventAggregator eventAggregator, ScanningStateModel scanningStateModel,
            IAppSettingsAccessor setttingsAccessor, ITimeframeSynchronizer timeframeSynchronizer)
            : base(eventAggregator, setttingsAccessor, timeframeSynchronizer, scanningStateModel)
        {
            this.eventAggregator = eventAggregator;

            itsEssidDataOverTimeList = new SortedList<DateTime, float>();
            itsEssidDataOverTimeListLockObject = new object();

            RegisterEventAggregatorEvents();
        }

        #endregion Constructors

        #region Methods

        private void RegisterEventAggregatorEvents()
        {
            eventAggregator.GetEvent<ScanningStateChangedEvent>().Subscribe(ShowTimelineDataAsync, false, null);
            eventAggregator.GetEvent<ClearViewsRequestEvent>().Subscribe(ClearData, false, null);
        }

        private void ClearData(EventArgs obj)
        {
            UnInitialize();
        }

        /// <summary>
        /// The order matters: reset, rebuild off the calling thread, redraw, then subscribe to live
        /// updates. Live points are therefore only appended once the rebuilt history is in place.
        /// </summary>
        private async void ShowTimelineDataAsync(ScanningState newState)
        {
            UnInitialize();
            if (newState == ScanningState.TimelineView)
            {
                ItsWifiOnlyMode = _scanningStateModel.ScannerType == ScannerTypes.WiFi;
                ItsBssidDetails = _scanningStateModel.SelectedBssidDetails;

                await Task.Run(() => ShowTimelineData());

                UpdateGraph(false);
                // Old tokens are unsubscribed again before re-subscribing, so repeated entries
                // into timeline view don't leave duplicate handlers appending points.
                if (channelUpdatedToken != null)
                {
                    eventAggregator.GetEvent<ChannelUpdatedEvent>().Unsubscribe(channelUpdatedToken);
                }
                if (essidUpdatedToken != null)
                {
                    eventAggregator.GetEvent<EssidDetailsUpdatedEvent>().Unsubscribe(essidUpdatedToken);
                }
                channelUpdatedToken = eventAggregator.GetEvent<ChannelUpdatedEvent>().Subscribe(OnChannelUpdated, true, null);
                essidUpdatedToken = eventAggregator.GetEvent<EssidDetailsUpdatedEvent>().Subscribe(OnEssidDetailsUpdatedEvent, true, null);
            }
        }

        /// <summary>
        /// Returns with the series left as UnInitialize cleared it when there is no BSSID or it has
        /// no time segments.
        /// </summary>
        private void ShowTimelineData()
        {
            if (ItsBssidDetails == null) return;
            var timeSegments = ItsBssidDetails.TimeSegments();
            if (timeSegments.Count == 0) return;

            lock (itsEssidDataOverTimeListLockObject)
            {
                itsEssidDataOverTimeList.Clear();

                foreach (var timeSegment in timeSegments)
                {
                    var data = timeSegment.RadioSignalDBm();
                    if (data == null) continue;
                    // A segment with a null dBm value is dropped before this check, so with WiFi
                    // only mode a segment needs both a reading and a positive connection strength.
                    if (ItsWifiOnlyMode && timeSegment.ConnectionStrength() <= 0) continue;

                    var signalDBm = data.GetValueOrDefault();
                    // The Y bounds are widened before the add, so a duplicate timestamp that is
                    // then rejected still affects the axis range.
                    UpdateYAxisBounds(signalDBm);
                    // A second segment with the same TimeRecorded throws ArgumentException from
                    // Add. It is swallowed, so the first reading for that time is kept.
                    try
                    {
                        itsEssidDataOverTimeList.Add(timeSegment.TimeRecorded(), signalDBm);
                    }
                    catch (ArgumentException)
                    {
                    }
                }
            }
        }

        private void OnEssidDetailsUpdatedEvent(IEssidDetails updatedEssidDetails)
        {
            if (ItsWifiOnlyMode || itsEssidDataOverTimeList == null || ItsBssidDetails == null)
                return;

            var radioSignalDbm = ItsBssidDetails.RadioSignalDBm();
            // An interface != compares references, so only an update for the very instance
            // attached to this BSSID is accepted.
            if (radioSignalDbm == null || ItsBssidDetails.AttachedEssidDetails() != updatedEssidDetails) return;
            var signalDBm = radioSignalDbm.GetValueOrDefault();
            UpdateYAxisBounds(signalDBm);

            //Don't react to any updates while we're preparing the list
            lock (itsEssidDataOverTimeListLockObject)
            {
                // Two updates carrying the same TimeRecorded add one point. Only an actual
                // addition triggers a redraw, which runs while the lock is held.
                if (!itsEssidDataOverTimeList.ContainsKey(ItsBssidDetails.TimeRecorded()))
                {
                    itsEssidDataOverTimeList.Add(ItsBssidDetails.TimeRecorded(), signalDBm);
                    UpdateGraph(false);
                }
            }
        }

        private void OnChannelUpdated(IChannelDetails updatedChannel)
        {
            // Only updates for the channel of the BSSID's attached ESSID are taken, and unlike the
            // ESSID handler this one also runs in WiFi only mode.
            if (ItsBssidDetails == null || updatedChannel.ChannelValue() != bssidInfo.AttachedEssidDetails().ChannelValue())
                return;

            if (itsEssidDataOverTimeList == null || ItsBssidDetails == null)
                return;

            var radioSignalDbm = ItsBssidDetails.RadioSignalDBm();
            if (radioSignalDbm == null) return;

            var value = radioSignalDbm.GetValueOrDefault();
            UpdateYAxisBounds(value);

            lock (itsEssidDataOverTimeListLockObject)
            {
                if (!itsEssidDataOverTimeList.ContainsKey(bssidInfo.TimeRecorded()))
                    itsEssidDataOverTimeList.Add(bssidInfo.TimeRecorded(), value);
            }

            // The redraw happens outside the lock and even when the timestamp already existed and
            // nothing was added.
            UpdateGraph(false);
        }

        /// <summary>
        /// Called on clear-view requests and at the start of every scanning state change. After it,
        /// CreateGraphImage returns null until a BSSID is selected again.
        /// </summary>
        private void UnInitialize()
        {
            var surProg = channelUpdatedToken;
            if (surProg != null)
            {
                eventAggregator.GetEvent<ChannelUpdatedEvent>().Unsubscribe(channelUpdatedToken);
            }
            var essidUpdatedTokenLocal = essidUpdatedToken;
            if (essidUpdatedTokenLocal != null)
            {
                eventAggregator.GetEvent<EssidDetailsUpdatedEvent>().Unsubscribe(essidUpdatedToken);
            }
            ItsBssidDetails = null;

            lock (itsEssidDataOverTimeListLockObject)
            {
                itsEssidDataOverTimeList.Clear();
            }
        }

        /// <summary>
        /// Returns null when no BSSID is selected. The series is copied under the lock so drawing
        /// works on a snapshot and doesn't hold the lock.
        /// </summary>
        internal override BitmapSource CreateGraphImage(SizeParameters parms)
        {
            var itsEssidDataOverTimeListLocal = itsEssidDataOverTimeList;
            if (itsEssidDataOverTimeListLocal == null || ItsBssidDetails == null)
            {
                return null;
            }

            SortedList<DateTime, float> timeAndLabelsToDraw;
            lock (itsEssidDataOverTimeListLockObject)
            {
                timeAndLabelsToDraw = new SortedList<DateTime, float>(itsEssidDataOverTimeList);
            }

            // A solid line of width 3 is drawn with RGB(40, 162, 20).
            var yellow = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromRgb(40, 162, 20));

            // The plot range comes from the base TimeWindow, the model's last scan time and the
            // current Y axis bounds built up by UpdateYAxisBounds.
            var drawableData = new DataOverTimeDrawableData(TimeWindow, _scanningStateModel.ItsLastScanDateTime, ItsYAxisMin, ItsYAxisMax);
            drawableData.AddDrawableLine(timeAndLabelsToDraw, yellow, System.Windows.Media.DashStyles.Solid, 3);

            return drawableData.GetBitmap(parms);
        }

        #endregion Methods
    }
}
