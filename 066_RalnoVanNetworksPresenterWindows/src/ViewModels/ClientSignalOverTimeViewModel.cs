/*
 * Keeps one client's signal strength over time and draws it as a line graph bitmap. Every scanning
 * state change clears the series. Entering Viewing takes the viewed client from the scanning state
 * model, fills the series from its time segments on a background task, redraws, and only then
 * subscribes to channel updates. Each later update for the client's connected channel adds one
 * point and redraws. The series is shared by the event handlers, the background load and the
 * drawing code, so after construction every read or change of its contents happens under one lock.
 */
using RalnoVan.Cloud.Core;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.NetworksPresenter.Windows.Drawing;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using RalnoVan.NetworksPresenter.Windows.Views;
using RalnoVan.UnilyticsLogger;

using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Events;
using RalnoVan.WiFiAnalytics.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    [Export]
    public class ClientSignalOverTimeViewModel : BaseSignalOverTimeViewModel
    {
        #region Private Properties
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Token of the current ChannelUpdatedEvent subscription; it stays null until the first
        /// switch to Viewing.
        /// </summary>
        private SubscriptionToken _channelUpdatedToken;
        /// <summary>
        /// Points keyed by sample time. SortedList keeps them in time order for drawing and throws
        /// on a duplicate key.
        /// </summary>
        private SortedList<DateTime, float> _signalValues;
        private readonly object _signalValuesLock = new object();
        #endregion

        #region Public Properties
        private IClientDetails _clientDetails;
        public IClientDetails ItsClientDetails
        {
            get { return _clientDetails; }
            set { _clientDetails = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructs the Dashboard ClientSignalOverTimeViewModel
        /// </summary>
        [ImportingConstructor]
        public ClientSignalOverTimeViewModel(IEventAggregator eventAggregator,
            ScanningStateModel scanningStateModel, IAppSettingsAccessor setttingsAccessor, 
            ITimeframeSynchronizer timeframeSynchronizer)
            : base(eventAggregator, setttingsAccessor, timeframeSynchronizer,scanningStateModel)
        {
            this._eventAggregator = eventAggregator;
            this._signalValues = new SortedList<DateTime, float>();
            SubscribeToEvents();
        }


        #endregion

        #region Event Handlers/Listeners
        /// <summary>
        /// Subscribes to the ScanningState changed and clear views events.
        /// </summary>
        private void SubscribeToEvents()
        {
            _eventAggregator.GetEvent<ScanningStateChangedEvent>().Subscribe(OnScanningStateChanged, false);

            _eventAggregator.GetEvent<ClearViewsRequestEvent>().Subscribe(OnClearViewsRequest, false);
        }
        private void OnClearViewsRequest(EventArgs e)
        {
            CleanUpOldData();
        }

        /// <summary>
        /// The method which handles the ScanningState StateChanged event.
        /// </summary>
        /// <param name="e"></param>
        private async void OnScanningStateChanged(ScanningState e)
        {

                // Runs for every state, so leaving Viewing drops the client and the series before
                // anything else happens.
                CleanUpOldData();

                if (e == ScanningState.Viewing)
                {
                    ItsClientDetails = _scanningStateModel.viewingClient;

                    // The history load is awaited before the channel subscription is made. Live
                    // points therefore cannot arrive while RefreshSignalValues is clearing and
                    // refilling the series.
                    await Task.Factory.StartNew(LoadSignalHistory);

                    UpdateGraph(false);

                    if (_channelUpdatedToken != null)
                    {
                        _eventAggregator.GetEvent<ChannelUpdatedEvent>().Unsubscribe(_channelUpdatedToken);
                    }
                    _channelUpdatedToken = _eventAggregator.GetEvent<ChannelUpdatedEvent>().Subscribe(OnChannelUpdated, true);
                }
           
        }

        /// <summary>
        /// Reloads the signal values from the time segments of the client.
        /// </summary>
        private void RefreshSignalValues()
        {
            if (ItsClientDetails == null)
            {
                return;
            }
            var segments = ItsClientDetails.TimeSegments();
            // An empty segment list leaves the series as CleanUpOldData left it, which is empty.
            if (segments.Count == 0)
            {
                return;
            }
            lock (_signalValuesLock)
            {
                _signalValues.Clear();
                foreach (var segment in segments)
                {
                    // Segments without an rssi reading add no point and do not move the y bounds.
                    if (segment.rssi == null)
                    {
                        continue;
                    }
                    int rssi = (int)segment.rssi;
                    // The bounds are widened before the insert, so a sample dropped as a duplicate
                    // below still affects the axis range.
                    UpdateYAxisBounds(rssi);
                    try
                    {
                        // Two segments with the same time, say -60 and then -70, keep only -60.
                        // The second Add throws and is swallowed, so the loop goes on.
                        _signalValues.Add(segment.time, rssi);
                    }
                    catch (ArgumentException)
                    {
                        //We want to keep doing this, sometimes we will have a couple old values from a previous
                        //graph sitting around at the end of a given timeframe. We want to get everything from the
                        //new graph.
                    }
                }
            }

        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Stops listening for channel updates and clears the values
        /// </summary>
        private void CleanUpOldData()
        {
            if (_channelUpdatedToken != null)
            {
                _eventAggregator.GetEvent<ChannelUpdatedEvent>().Unsubscribe(_channelUpdatedToken);
            }
            // With no client, OnChannelUpdated ignores updates and CreateGraphImage returns null
            // until the next Viewing.
            ItsClientDetails = null;
            lock (_signalValuesLock)
            {
                _signalValues.Clear();
            }
        }

        private void OnChannelUpdated(IChannelDetails e)
        {
            // The update only triggers a read. The plotted value comes from the client's serving
            // signal strength, not from the channel details passed in.
            if (ItsClientDetails == null || e.ChannelNumber != ItsClientDetails.ItsConnectedChannelNumber)
            {
                return;
            }
            if (_signalValues == null)
            {
                return;
            }
            if (ItsClientDetails == null)
            {
                return;
            }
            var signalStrength = ItsClientDetails.ItsServingSignalStrength;
            if (signalStrength == null)
            {
                return;
            }
            int value = (int)signalStrength;
            UpdateYAxisBounds(value);
            lock (_signalValuesLock)
            {
                // Keyed by the client's last active time. Updates that arrive while that time is
                // unchanged add nothing: two updates at the same time give one point, though both
                // still widen the bounds.
                if (!_signalValues.ContainsKey(ItsClientDetails.ItsLastActiveTime))
                {
                    _signalValues.Add(ItsClientDetails.ItsLastActiveTime, value);
                }
            }

            UpdateGraph(false);
        }
        internal override BitmapSource CreateGraphImage(SizeParameters sizeParameters)
        {
           
            // Null means nothing to draw, either because no client is being viewed or because the
            // cleanup has run.
            if (ItsClientDetails == null)
            {
                return null;
            }
            if (_signalValues == null)
            {
                return null;
            }
            SortedList<DateTime,float> valuesCopy;

            lock (_signalValuesLock)
            {
                // Drawing works on a copy taken under the lock, so channel updates can append
                // while the bitmap is rendered.
                valuesCopy = new SortedList<DateTime, float>(_signalValues);
            }

            var lineBrush = new SolidColorBrush(Color.FromRgb(40, 162, 20));

            // Time spans the base class TimeWindow and the scan model's last scan time. The y
            // range uses the bounds built up through UpdateYAxisBounds.
            DataOverTimeDrawableData drawableData = new DataOverTimeDrawableData(TimeWindow, _scanningStateModel.ItsLastScanDateTime, ItsYAxisMin, ItsYAxisMax);
            drawableData.AddDrawableLine(valuesCopy, lineBrush, DashStyles.Solid, 3);

            //We will return the bitmap based on the sizeParameters that we're given
            return drawableData.GetBitmap(sizeParameters);
        }

        #endregion

        /// <summary>
        /// Runs on the task started when entering Viewing, off the thread that raised the state
        /// change.
        /// </summary>
        private void LoadSignalHistory()
        {
            RefreshSignalValues();
        }
    }
}
