/*
 * Keeps two time-keyed series for the client selected in the scanning state model, one of
 * utilization and one of retry rate, and draws them as lines over time. When scanning reaches the
 * HavingData state, the series are cleared and then seeded from the client's recorded time
 * segments on a worker task. After that, each ChannelUpdatedEvent for the client's connected
 * channel adds live values. A scanning state change or a clear request empties both series and
 * drops the channel subscription. Reads and writes of the two lists happen under _updateLock
 * because history loading, live updates and image creation each touch them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.NetworksPresenter.Windows.Drawing;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Models;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
	/// <summary>
	/// Presents the Client Utilization Over Time Data
	/// </summary>
	[Export]
    public class ClientUtilizationOverTimeViewModel : BaseUtilizationOverTimeViewModel
    {
        #region Data Members

        private readonly IEventAggregator _eventAggregator;

        private IClientDetails _ClientDetails;

        private SubscriptionToken _ChannelSubscriptionToken;

        /// <summary>
        /// Keyed by timestamp so points stay in time order; a time already present is not added
        /// again, so the first value for that time stays.
        /// </summary>
        private SortedList<DateTime, float> _utilizationPerSecond;
        private SortedList<DateTime, float> _retriesPerSecond;

        /// <summary>
        /// Guards both lists; it is held only around list work, not around graph updates.
        /// </summary>
        private readonly object _updateLock = new object();
        #endregion

        #region Construction

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="eventAggregator"></param>
        /// <param name="scanningStateModel"></param>
        /// <param name="setttingsAccessor"></param>
        /// <param name="timeframeSynchronizer"></param>
        [ImportingConstructor]
        public ClientUtilizationOverTimeViewModel(IEventAggregator eventAggregator, ScanningStateModel scanningStateModel,
                                                  IAppSettingsAccessor setttingsAccessor, ITimeframeSynchronizer timeframeSynchronizer)
            : base(eventAggregator, setttingsAccessor, timeframeSynchronizer, scanningStateModel)
        {
			_eventAggregator = eventAggregator;

            _utilizationPerSecond = new SortedList<DateTime, float>();
            _retriesPerSecond = new SortedList<DateTime, float>();

            SubscribeToEvents();
        }

        private void SubscribeToEvents()
        {
            _eventAggregator.GetEvent<ScanningStateChangedEvent>().SubscribeSafeOnUIThread(ScanningStateChangedEventCallback);

            _eventAggregator.GetEvent<ClearViewsRequestEvent>().SubscribeSafeOnUIThread(HandleClear);
        }
        #endregion

        #region Properties

		public IClientDetails ItsClientDetails
		{
			get { return _ClientDetails; }
			set { _ClientDetails = value; }
		}

		#endregion

		#region Event Callbacks

		/// <summary>
		/// Every state change starts from an empty graph; only HavingData reloads history and
		/// starts listening for live channel updates.
		/// </summary>
		async void ScanningStateChangedEventCallback(ScanningState scanningState)
		{
			// Stop doing everything
			HandleClear();

			// If we have scanned new data, start analyzing it
			if (scanningState == ScanningState.HavingData)
			{
				ItsClientDetails = _scanningStateModel.ItsSelectedClient;

				// Resets the y-axis maximum before any points are loaded for this client.
				ItsYAxisMax = 0.07f;

				// History is read off the calling thread; the graph is redrawn and the live
				// subscription made only after it finishes, so live points are not added while
				// history fills the lists.
				await Task.Run(new Action(LoadHistory));

				UpdateGraph();

				// Drops any earlier subscription first so the callback is not registered twice.
				if (_ChannelSubscriptionToken != null)
					_eventAggregator.GetEvent<ChannelUpdatedEvent>().Unsubscribe(_ChannelSubscriptionToken);
				_ChannelSubscriptionToken = _eventAggregator.GetEvent<ChannelUpdatedEvent>().SubscribeSafeOnUIThread(ChannelUpdatedEventCallback, true);
			}
		}

		void HandleClear(EventArgs dummy)
		{
			HandleClear();
		}

		/// <summary>
		/// Unsubscribes live updates, forgets the client and empties both series under the lock;
		/// the graph is not redrawn here.
		/// </summary>
		void HandleClear()
		{
			if (_ChannelSubscriptionToken != null)
				_eventAggregator.GetEvent<ChannelUpdatedEvent>().Unsubscribe(_ChannelSubscriptionToken);

			ItsClientDetails = null;

            lock (_updateLock)
            {
                _utilizationPerSecond.Clear();
                _retriesPerSecond.Clear();
            }
		}

        /// <summary>
        /// When we receive client data, update the graph!!!
        /// </summary>
        /// <param name="value"></param>
        void ChannelUpdatedEventCallback(IChannelDetails value)
        {
            // Only updates for the channel the client is connected on count; the values themselves
            // come from the client details, not from the channel passed in.
            if (ItsClientDetails == null || value.ChannelNumber != ItsClientDetails.ItsConnectedChannelNumber)
                return;

            if (_utilizationPerSecond == null || ItsClientDetails == null)
                return;

            lock (_updateLock)
            {
                float utilization = (float)ItsClientDetails.Utilization;
                UpdateYAxisBounds(utilization);

                // LastSeen is the key, so a channel update that arrives before the client is seen
                // again adds no new point.
                if (!_utilizationPerSecond.ContainsKey(ItsClientDetails.LastSeen))
                    _utilizationPerSecond.Add(ItsClientDetails.LastSeen, utilization);

                double? retriesPerSecond = ItsClientDetails.RetryRate;
                // With no retry rate, only the utilization point is added for this update.
                if (retriesPerSecond.HasValue)
                {
                    retriesPerSecond = ItsClientDetails.RetryRate;
                    var rate = (float) retriesPerSecond.Value;
                    UpdateYAxisBounds(rate);

                    if (!_retriesPerSecond.ContainsKey(ItsClientDetails.LastSeen))
                        _retriesPerSecond.Add(ItsClientDetails.LastSeen, rate);
                }
            }
			
			UpdateGraph();
        }
        #endregion

        #region Private Methods

        void LoadHistory()
        {
            LoadHistoryFromTimeSegments();
        }

        /// <summary>
        /// Fills the graph data with ten segment averages of the client's recorded history
        /// </summary>
        void LoadHistoryFromTimeSegments()
        {
            // With no client, or fewer than ten segments, the lists are left as they are, so no
            // partial average is drawn.
            if (_ClientDetails == null)
                return;

            TimeSegment[] timeSegments = _ClientDetails.TimeSegments().ToArray();
            if (timeSegments.Length < 10)
                return;

            lock (_updateLock)
            {
                _utilizationPerSecond.Clear();
                _retriesPerSecond.Clear();

                double utilizationSum = 0d;
                int frameSum = 0;
                int retrySum = 0;

                // Sliding window of ten segments: with 12 segments, index 9 averages segments 0–9,
                // index 10 adds segment 10 and removes 0, index 11 adds 11 and removes 1, giving
                // three points, each stamped with the start time of the window's last segment.
                for (int index = 0; index < timeSegments.Length; index++)
                {
                    utilizationSum += timeSegments[index].Utilization;
                    frameSum += timeSegments[index].FrameCount;
                    retrySum += timeSegments[index].RetryCount;

                    if (index >= 10)
                    {
                        utilizationSum -= timeSegments[index - 10].Utilization;
                        frameSum -= timeSegments[index - 10].FrameCount;
                        retrySum -= timeSegments[index - 10].RetryCount;
                    }

                    if (index < 9)
                        continue;

                    // Divides by ten rather than by a segment count because from index 9 on the
                    // window always holds exactly ten segments.
                    float utilization = (float)utilizationSum / 10f;
                    UpdateYAxisBounds(utilization);
                    // SortedList.Add throws ArgumentException on a duplicate key; catching it
                    // keeps the first value for that start time and lets the loop go on.
                    try
                    {
                        _utilizationPerSecond.Add(timeSegments[index].StartTime, utilization);
                    }
                    catch (ArgumentException)
                    {
                    }

                    // Windows with fewer than 20 frames get no retry point, though their
                    // utilization point was already added above.
                    if (frameSum < 20)
                        continue;

                    // Retries per frame across the window, e.g. 5 retries in 50 frames gives 0.1.
                    float retryRate = (float)retrySum / (float)frameSum;
                    UpdateYAxisBounds(retryRate);
                    try
                    {
                        _retriesPerSecond.Add(timeSegments[index].StartTime, retryRate);
                    }
                    catch (ArgumentException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when no client is selected; otherwise draws the retry line first and the
        /// utilization line second, using the model's time frame converted to UTC, the base class's
        /// time span and the current y-axis limits.
        /// </summary>
        internal override BitmapSource CreateCompositeImage()
        {
            if (ItsClientDetails == null || _utilizationPerSecond == null)
                return null;

            var sizeParameters = GetContentSizeParameters();

            SortedList<DateTime, float> copyOfUtilizationData;
            SortedList<DateTime, float> copyOfRetriesData;

            // Clone runs inside the lock so it never reads a list while an update, load or clear
            // is changing it.
            lock (_updateLock)
            {
                copyOfUtilizationData = _utilizationPerSecond.Clone();
                copyOfRetriesData = _retriesPerSecond.Clone();
            }

            var utilizationColor = new SolidColorBrush(GraphColorService.ItsUtilizationOverTimeColor);
            var retriesColor = new SolidColorBrush(GraphColorService.ItsRetryOverTimeColor);

            var dataOverTimeDrawableData = new DataOverTimeDrawableData(_graphTimeSpan, _scanningStateModel.ItsTimeFrameDateTime.ToUniversalTime(), (float)ItsYAxisMin, (float)ItsYAxisMax);
            dataOverTimeDrawableData.AddDrawableLine(copyOfRetriesData, retriesColor, DashStyles.Solid, 3);
            dataOverTimeDrawableData.AddDrawableLine(copyOfUtilizationData, utilizationColor, DashStyles.Solid, 3);
            return dataOverTimeDrawableData.GetBitmap(sizeParameters);
        }

        #endregion
    }
}
