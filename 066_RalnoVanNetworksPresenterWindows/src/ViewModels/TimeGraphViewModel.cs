using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Windows.Enums;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using RalnoVan.NetworksPresenter.Windows.Interfaces;
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.NetworksPresenter.Windows.Services;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using RalnoVan.WiFiAnalytics.Models;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Model.DataSeries;
using SciChart.Data.Model;
using StaticColorService = RalnoVan.NetworksPresenter.Windows.Services.StaticColorService;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
	public partial class TimeGraphViewModel : NotificationObject, IDisposable
	{
		#region private fields

		private string _its_GraphTitle;
		private bool _itsLiveModeFlag;
		private bool _its_IsCaptureChannelGraph;
		private bool _its_AxisLabelIntegerFlag;
		private bool _itsTimeGraphEnableFlag;
		private TimeSpan _itsTimeFrame;
		private TimeGraphsType _itsTimeGraphType;
		private DateRange _itsTimeVisibleRange;
		private DoubleRange _itsDataVisibleRange;
		private readonly IEventAggregator _eventAggregator;
		private readonly ITimeGraphDataService _timeGraphDataService;
		private readonly ITimeGraphDesignProvider _timeGraphDesignProvider;
		private readonly ITimeframeSynchronizer _timeFrameSynchronizer;
		private readonly ICaptureNavigationWindowService _captureNavigationWindowService;
		private readonly ScanningStateModel _scanningStateModel;
		private DateTime _lastGraphedTimeGraphData;
		private XyDataSeries<DateTime, double> _itsTimeGraphDataSeries;
		private ObservableCollection<IAnnotationViewModel> _adapterIconAnnotationCollection;
		private ObservableCollection<IRenderableSeriesViewModel> _renderableTimeGraphSeries;
		private ConcurrentDictionary<int, XyyDataSeries<DateTime, double>> _adapterCaptureChannelDataDictionary;

		#endregion

		#region public property

		/// <summary>
		/// Gets or sets the it's graph title.
		/// </summary>
		public string ItsGraphTitle
		{
			get { return this._its_GraphTitle; }
			set
			{
				if (this._its_GraphTitle == value)
				{ return; }

				this._its_GraphTitle = value;
				RaisePropertyChanged(() => ItsGraphTitle);
			}
		}
		/// <summary>
		/// Gets a value indicating whether [it's is annotations graph].
		/// </summary>
		public bool ItsIsAnnotationsGraph { get; private set; }
		/// <summary>
		/// Gets or sets the type of the it's time graph.
		/// </summary>
		public TimeGraphsType ItsTimeGraphType
		{
			get { return _itsTimeGraphType; }
			set
			{
				if (_itsTimeGraphType == value)
				{ return; }
				_itsTimeGraphType = value;
				RaisePropertyChanged(() => ItsTimeGraphType);
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether [it's is capture channel graph].
		/// </summary>
		public bool ItsIsCaptureChannelGraph
		{
			get { return this._its_IsCaptureChannelGraph; }
			set
			{
				if (this._its_IsCaptureChannelGraph == value)
				{ return; }

				this._its_IsCaptureChannelGraph = value;
				RaisePropertyChanged(() => ItsIsCaptureChannelGraph);
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether [it's axis label integer flag].
		/// </summary>
		/// <value>
		///   <c>true</c> if [it's axis label integer flag]; otherwise, <c>false</c>.
		/// </value>
		public bool ItsAxisLabelIntegerFlag
		{
			get { return this._its_AxisLabelIntegerFlag; }
			set
			{
				if (this._its_AxisLabelIntegerFlag == value)
				{ return; }

				this._its_AxisLabelIntegerFlag = value;

				RaisePropertyChanged(() => ItsAxisLabelIntegerFlag);
			}
		}
		/// <summary>
		/// Gets or sets the renderable time graph series.
		/// </summary>
		/// <value>
		/// The renderable time graph series.
		/// </value>
		public ObservableCollection<IRenderableSeriesViewModel> ItsRenderableTimeGraphSeries
		{
			get { return this._renderableTimeGraphSeries; }
			set
			{
				this._renderableTimeGraphSeries = value;
				RaisePropertyChanged(() => ItsRenderableTimeGraphSeries);
			}
		}
		/// <summary>
		/// Gets or sets the adapter icon annotation collection.
		/// </summary>
		public ObservableCollection<IAnnotationViewModel> ItsAdapterIconAnnotationCollection
		{
			get { return this._adapterIconAnnotationCollection; }
			set
			{
				this._adapterIconAnnotationCollection = value;
				RaisePropertyChanged(() => ItsAdapterIconAnnotationCollection);
			}
		}
		/// <summary>
		/// Gets or sets the it's time visible range.
		/// </summary>
		/// <value>
		/// The it's time visible range.
		/// </value>
		public DateRange ItsTimeVisibleRange
		{
			get { return _itsTimeVisibleRange; }
			set
			{
				if (_itsTimeVisibleRange == value)
				{ return; }
				_itsTimeVisibleRange = value;
				RaisePropertyChanged(() => ItsTimeVisibleRange);
			}
		}
		/// <summary>
		/// Gets or sets the vertical graph range.
		/// </summary>
		/// <value>
		/// The it's data visible range.
		/// </value>
		public DoubleRange ItsDataVisibleRange
		{
			get { return this._itsDataVisibleRange; }
			set
			{
				if (this._itsDataVisibleRange == value)
				{ return; }

				this._itsDataVisibleRange = value;
				RaisePropertyChanged(() => ItsDataVisibleRange);
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether [it's time graph enable flag].
		/// </summary>
		/// <value>
		///   <c>true</c> if [it's time graph enable flag]; otherwise, <c>false</c>.
		/// </value>
		public bool ItsTimeGraphEnableFlag
		{
			get { return this._itsTimeGraphEnableFlag; }
			set
			{
				this._itsTimeGraphEnableFlag = value;
				RaisePropertyChanged(() => ItsTimeGraphEnableFlag);
			}
		}
		/// <summary>
		/// Gets the it's scaling factor.
		/// </summary>
		/// <value>
		/// The it's scaling factor.
		/// </value>
		public int ItsScalingFactor
		{
			get { return this._scanningStateModel.ScalingFactor; }
		}
		#endregion
		#region constructor
		/// <summary>
		/// Initializes a new instance of the <see cref="TimeGraphViewModel"/> class.
		/// </summary>
		/// <param name="eventAggregator">The event aggregator.</param>
		/// <param name="timeGraphDataService">The time graph data service.</param>
		/// <param name="timeGraphDesignProvider">The time graph design provider.</param>
		/// <param name="timeGraphType">The time graph type.</param>
		/// <param name="timeframeSynchronizer">The timeframe synchronizer.</param>
		/// <param name="scanningStateModel">The scanning state model.</param>
		/// <param name="captureNavigationWindowService">The capture navigation window service.</param>
		public TimeGraphViewModel(IEventAggregator eventAggregator,
								ITimeGraphDataService timeGraphDataService,
								ITimeGraphDesignProvider timeGraphDesignProvider,
								TimeGraphsType timeGraphType,
								ITimeframeSynchronizer timeframeSynchronizer,
								ScanningStateModel scanningStateModel,
								ICaptureNavigationWindowService captureNavigationWindowService)
		{
			_itsTimeGraphType = timeGraphType;
			_scanningStateModel = scanningStateModel;
			_timeFrameSynchronizer = timeframeSynchronizer;
			_timeGraphDesignProvider = timeGraphDesignProvider;
			_eventAggregator = eventAggregator;
			_timeGraphDataService = timeGraphDataService;
			_captureNavigationWindowService = captureNavigationWindowService;
			InitializeBaseOnTimeGraphType();
		}

		#endregion
		#region private method
		/// <summary>
		/// Initializes the base on time graph type.
		/// </summary>
		private void InitializeBaseOnTimeGraphType()
		{
			_itsLiveModeFlag = _scanningStateModel.ItsLiveMode;
			// The synchronizer's time frame is read as whole seconds.
			_itsTimeFrame = new TimeSpan(0, 0, (int)this._timeFrameSynchronizer.ItsCurrentTimeFrame);
			ItsTimeGraphEnableFlag = true;
			var endDateTime = DateTime.Now;
			ItsTimeVisibleRange = new DateRange(
				endDateTime.AddMinutes(-_itsTimeFrame.TotalMinutes),
				DateTime.Now
			);
			ItsDataVisibleRange = new DoubleRange(_timeGraphDesignProvider.GetTimeGraphMinValue(_itsTimeGraphType),
				_timeGraphDesignProvider.GetTimeGraphMaxValue(_itsTimeGraphType));
			ItsGraphTitle = this._timeGraphDesignProvider.GetTimeGraphTitle(this._itsTimeGraphType);

			// These graph types get integer axis labels.
			if (ItsTimeGraphType == TimeGraphsType.Utilization24Average || ItsTimeGraphType == TimeGraphsType.ChannelCapacity)
			{
				ItsAxisLabelIntegerFlag = true;
			}

			if (ItsTimeGraphType == TimeGraphsType.ChannelCongestionEstimatedDuty)
			{
				// Capture channel data series per adapter
				_adapterCaptureChannelDataDictionary = new ConcurrentDictionary<int, XyyDataSeries<DateTime, double>>();
				_adapterIconAnnotationCollection = new ObservableCollection<IAnnotationViewModel>();
				ItsIsCaptureChannelGraph = true;
				ItsIsAnnotationsGraph = true;
				ItsRenderableTimeGraphSeries = new ObservableCollection<IRenderableSeriesViewModel>();
				ItsAdapterIconAnnotationCollection = new ObservableCollection<IAnnotationViewModel>();
				// The 0 to 12 range matches the 12-unit layout used by CallBack1 for adapter rows.
				ItsDataVisibleRange = new DoubleRange(0, 12);
				_eventAggregator.GetEvent<CaptureChannelSeriesListChangedEvent>().Subscribe(HandleCaptureChannelSeriesListChanged, false);
				InitializeCaptureChannelGraphData();
			}
			else
			{
				var dataSeries = new XyDataSeries<DateTime, double>();
				dataSeries.SeriesName = ItsGraphTitle;
				_itsTimeGraphDataSeries = dataSeries;
				var color = _timeGraphDesignProvider.GetTimeGraphColor(_itsTimeGraphType);
				var col = new ObservableCollection<IRenderableSeriesViewModel>();
				col.Add(new ColumnRenderableSeriesViewModel
				{
					Stroke = color,
					Fill = new SolidColorBrush(color),
					AntiAliasing = false,
					ZeroLineY = _timeGraphDesignProvider.GetTimeGraphMinValue(_itsTimeGraphType),
					DataSeries = _itsTimeGraphDataSeries,
					StyleKey = "_lineSeriesStyle",
				});
				ItsRenderableTimeGraphSeries = col;
			}

			_eventAggregator.GetEvent<LiveStatusChangedEvent>().Subscribe(AttachEventsForListeningToDataCollectionAndUIForRefreshing, false);
			// Restart, ESSID change and clear requests all route to HandleClearAllData.
			_eventAggregator.GetEvent<RestartCaptureRequestEvent>().Subscribe(this.HandleRestartCaptureRequestEvent);
			_eventAggregator.GetEvent<TimeFrameUpdatedEvent>().Subscribe(ItsTimeFrameTimerElapsed);
			_eventAggregator.GetEvent<CoverageThresholdsViewEssidSelectionChangedEvent>().Subscribe(HandleEssidChanged);
			_eventAggregator.GetEvent<ClearViewsRequestEvent>().Subscribe(this.HandleClearAllData);
			_eventAggregator.GetEvent<CentralTimerElapsedEvent>().Subscribe(HandleCentralTimerElapsed, false);
		}
		/// <summary>
		/// Updates the enable flag and live mode when the live status changes.
		/// </summary>
		private void AttachEventsForListeningToDataCollectionAndUIForRefreshing(bool isLive)
		{
			// Capture channel graphs are enabled only while live. All other graph types stay
			// enabled.
			ItsTimeGraphEnableFlag = ItsTimeGraphType != TimeGraphsType.ChannelCongestionEstimatedDuty || isLive;
			_itsLiveModeFlag = isLive;
		}

		/// <summary>
		/// Handles the restart capture request.
		/// </summary>
		private void HandleRestartCaptureRequestEvent(RestartCaptureRequestEventArgs restartCaptureRequestEventArgs)
		{
			HandleClearAllData();
		}
		/// <summary>
		/// Handles the ESSID selection changed.
		/// </summary>
		private void HandleEssidChanged(IEssidDetails obj)
		{
			this.HandleClearAllData();
		}
		/// <summary>
		/// Handles the capture channel series list changed.
		/// </summary>
		private void HandleCaptureChannelSeriesListChanged(EventArgs eventArgs)
		{
			InitializeCaptureChannelGraphData();
		}
		/// <summary>
		/// Handles the clear all data.
		/// </summary>
		private void HandleClearAllData(EventArgs eventArgs)
		{
			this.HandleClearAllData();
		}

		private void ItsTimeFrameTimerElapsed(TimeSpan timeFrame)
		{
			_itsTimeFrame = timeFrame;

			if (!_itsLiveModeFlag)
			{ return; }
			if (_itsTimeGraphType != TimeGraphsType.ChannelCongestionEstimatedDuty)
			{ return; }
			// MinValue means nothing has been drawn yet, so there is no end point to rebuild from.
			if (_lastGraphedTimeGraphData == DateTime.MinValue)
			{ return; }

			// A time frame change rebuilds the capture channel rows for a window ending at the
			// last drawn point. The series are cleared and then refilled from the data service
			// queues.
			var endDateTime = _lastGraphedTimeGraphData;
			var startDateTime = endDateTime.AddSeconds(-_itsTimeFrame.TotalSeconds);
			HandleClearAllData();
			UpdateTimeGraphs(startDateTime, endDateTime);
		}
		/// <summary>
		/// Handles the clear all data.
		/// </summary>
		private void HandleClearAllData()
		{
			// The Utilization24 graph is never cleared by restart, ESSID change or clear requests.
			if (_itsTimeGraphType == TimeGraphsType.Utilization24)
			{
				return;
			}

			// Only the per-adapter series are emptied here; _lastGraphedTimeGraphData is left
			// unchanged. A later time frame change can still rebuild from it, and UpdateTimeGraphs
			// resumes from each series' own last X.
			if (_itsTimeGraphType == TimeGraphsType.ChannelCongestionEstimatedDuty)
			{
				foreach (XyyDataSeries<DateTime, double> dataSeries in _adapterCaptureChannelDataDictionary.Values)
				{
					dataSeries.Clear();
				}
				return;
			}
			_itsTimeGraphDataSeries.Clear();
			// Resetting to MinValue lets the next update append every point still held by the data
			// service.
			_lastGraphedTimeGraphData = DateTime.MinValue;
		}

		private void HandleCentralTimerElapsed(long arg)
		{
			// Only even ticks get past this point, so the graphs refresh on every second central
			// timer tick. An odd or negative odd tick leaves a nonzero remainder and returns at
			// once.
			var counter = arg % 2;
			while (counter != 0) { return; }
			// Dispose sets the series collection to null, so a tick that arrives after disposal
			// stops here.
			if (_renderableTimeGraphSeries == null || ItsTimeVisibleRange == null)
			{ return; }
			try
			{
				var endDateTime = _captureNavigationWindowService.CaptureStopTime;
				var startDateTime = endDateTime.AddSeconds(-_itsTimeFrame.TotalSeconds);
				if (_itsLiveModeFlag && _itsTimeGraphType == TimeGraphsType.ChannelCongestionEstimatedDuty)
				{
					if (_adapterCaptureChannelDataDictionary != null)
					{
						UpdateTimeGraphs(startDateTime, endDateTime);
					}
				}
				else if (_itsTimeGraphType != TimeGraphsType.ChannelCongestionEstimatedDuty)
				{
					if (_itsTimeGraphDataSeries != null)
					{
						UpdateOtherGraphs();
					}
				}
				// The visible window moves on every processed tick, even when no point was added.
				// It always ends at the capture stop time and spans the current time frame.
				ItsTimeVisibleRange.SetMinMax(startDateTime, endDateTime);
			}
			catch (NullReferenceException exception)
			{
				Logger.LogError(string.Format("[TimeGraphViewModel] NullRef in timer handler (Type: {0}): {1}", _itsTimeGraphType, exception.Message));
			}
		}

		/// <summary>
		/// Initializes the CHANCO graph based on available capture devices
		/// </summary>
		private void InitializeCaptureChannelGraphData()
		{
			// Reset capture devices dictionary and collections
			_adapterCaptureChannelDataDictionary.Clear();
			ItsRenderableTimeGraphSeries.Clear();
			ItsAdapterIconAnnotationCollection.Clear();

			// Add a data series per adapter known to the data service
			foreach (var captureChannelTime in _timeGraphDataService.ItsAdapterCaptureChannelTimeList)
			{
				// There is one XYY series per adapter key, and TryAdd ignores duplicate keys. The
				// dictionary was just cleared, so each key appears once.
				_adapterCaptureChannelDataDictionary.TryAdd(captureChannelTime.Key, new XyyDataSeries<DateTime, double>());
			}

			var adapterCount = 0;

			// Add a renderable series and an axis marker per adapter
			foreach (var axisItem in _adapterCaptureChannelDataDictionary.Values)
			{
				var color = StaticColorService.GetColorForAdapter(adapterCount);

				ItsRenderableTimeGraphSeries.Add(new CaptureChannelRenderableSeriesViewModel
				{
					Stroke = color,
					DataSeries = axisItem,
					ZeroLineY = 0,
					StyleKey = "_captureChannelRenderableSeriesStyle",
				});

				ItsAdapterIconAnnotationCollection.Add(new AxisMarkerAnnotationViewModel
				{
					Y1 = CallBack1(adapterCount) + 0.4,
					Background = new SolidColorBrush(color),
					StyleKey = "_adapterIconAxisMarkerAnnotationStyle",
				});
				adapterCount ++;
			}
		}
		/// <summary>
		/// Updates the time graphs.
		/// </summary>
		/// <param name="start">The start.</param>
		/// <param name="end">The end.</param>
		private void UpdateTimeGraphs(DateTime start, DateTime end)
		{
			var adapterDictionary = _timeGraphDataService.ItsAdapterCaptureChannelTimeList;

			// Adapters must be in sync between the data service and the graph data series
			if (adapterDictionary.Count != _adapterCaptureChannelDataDictionary.Count)
			{
				return;
			}
			bool dataAdded = false;
			var adapterIndex = 0;
			foreach (var kvp in _adapterCaptureChannelDataDictionary)
			{
				ConcurrentQueue<Tuple<DateTime, Channel>> channelQueue;
				if (!adapterDictionary.TryGetValue(kvp.Key, out channelQueue))
				{
					continue;
				}

				// Associate each device a row to draw
				var rowNumberToDraw = CallBack1(adapterIndex);

				// Grab last known date we added if available, else just go from start to end
				var plotStartTime = DateTime.MinValue;
				if (kvp.Value.XValues != null && kvp.Value.XValues.Count > 0)
				{
					plotStartTime = kvp.Value.XValues.Last();
				}
				// Obtain new start dates based on previous known dates
				var newStartTime = plotStartTime >= start ? plotStartTime : start;

				var pruneOutput = new List<Tuple<DateTime, Channel>>();
				// Start from the last plotted X so the next appended X is always later than what
				// the series already holds.
				var lastGoodTuple = plotStartTime;
				if (channelQueue != null && channelQueue.Count > 0)
				{
					var channelSnapshot = SafeToList(channelQueue, 3);
					// The walk runs newest to oldest over a snapshot, so items enqueued meanwhile
					// are not seen. It relies on the queue being in time order: the first item at
					// or before newStartTime ends the walk.
					for (var i = channelSnapshot.Count - 1; i >= 0; i--)
					{
						if (i >= 0 && i < channelSnapshot.Count)
						{
							var extractedCaptureChannelData = channelSnapshot[i];
							if (extractedCaptureChannelData == null)
							{ continue; }
							if (extractedCaptureChannelData.Item1 <= newStartTime)
							{
								// This loop runs in reverse chronological order, so if it is <= newStartTime, we can break
								break;
							}
							if (extractedCaptureChannelData.Item2 != null)
							{
								pruneOutput.Add(new Tuple<DateTime, Channel>(extractedCaptureChannelData.Item1, extractedCaptureChannelData.Item2));
							}
						}
					}
				}
				// Points were collected newest first. Reversing them restores time order before
				// appending.
				pruneOutput.Reverse();
				// Once we have new data, loop through and add all of it to the appropriate graph
				foreach (var tuple in pruneOutput)
				{
					// This is set before the null check, so trimming still runs even if every
					// point in the batch is skipped.
					dataAdded = true;
					var date = tuple.Item1;
					var channel = tuple.Item2;

					if (channel == null || kvp.Value == null)
					{ continue; }

					// A duplicate or earlier timestamp is pushed one second past the previous
					// point, which keeps X strictly increasing. For example, if the last point is
					// 10:00:05 and the next item is also 10:00:05, it is drawn at 10:00:06. The
					// one after it is drawn at 10:00:07 unless it is later still.
					if (tuple.Item1 <= lastGoodTuple)
					{
						date = lastGoodTuple.Add(TimeSpan.FromSeconds(1));
					}

					// This advances before Append runs, so a point rejected by the catch below
					// still moves the next timestamp forward.
					lastGoodTuple = date;

					try
					{
						kvp.Value.Append(date, rowNumberToDraw, channel.ItsChannelValue);
						_lastGraphedTimeGraphData = date;
					}
					catch (ArgumentOutOfRangeException)
					{
					}
				}

				adapterIndex++;
			}
			if (!dataAdded)
			{ return; }

			// Remove data that is outside of the current time frame
			var outsideRangeStart = end.AddSeconds(-_itsTimeFrame.TotalSeconds);
			UpdateTimeGraphsXToShowFullData(outsideRangeStart);
		}
		/// <summary>
		/// Calls the back1.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns></returns>
		private double CallBack1(int index)
		{ // calculated to space out sensor names properly in CHANCO graph
			// This spreads the adapter rows over the fixed 0 to 12 axis. With 2 adapters,
			// increment = floor(12 / 3) = 4, giving rows 8 and 4. With 3 adapters, increment = 3,
			// giving rows 9, 6 and 3. Rows are always one increment apart.
			double increment = Math.Floor(12.0 / (_adapterCaptureChannelDataDictionary.Count + 1));
			return 12.0 - (increment + (index * increment));
		}
		/// <summary>
		/// Updates the other graphs respectively.
		/// </summary>
		private void UpdateOtherGraphs()
		{
			bool hasData = false;
			double minChannelValue = _timeGraphDesignProvider.GetTimeGraphMinValue(_itsTimeGraphType);
			double maxChannelValue = minChannelValue;

			if (_itsTimeGraphType == TimeGraphsType.SpectrumUtilizationAverage)
			{
				var data = _timeGraphDataService.ItsSpectrumTimeDataList;
				if (data == null || data.Count == 0)
				{ return; }

				// Anything before the oldest point the data service still holds is trimmed, so the
				// series never shows data the service has already dropped.
				UpdateTimeGraphsXToShowFullData(data.First().Key);

				foreach (var point in data)
				{
					var value = Math.Round(point.Value, 3);
					maxChannelValue = Math.Max(maxChannelValue, value);
					// The max is taken before blanking, so it includes values at the minimum.
					// Values at or below the graph minimum become NaN and show as gaps instead of
					// zero-height columns.
					value = value <= minChannelValue ? double.NaN : value;
					// Only points newer than the last drawn one are appended. Series X values
					// therefore stay increasing across timer ticks, even though the whole
					// collection is walked each time.
					if (point.Key > _lastGraphedTimeGraphData)
					{
						_itsTimeGraphDataSeries.Append(point.Key, value);
						hasData = true;
						_lastGraphedTimeGraphData = point.Key;
					}
				}
			}
			else if (_scanningStateModel.ScanningState == ScanningState.LiveStream && _scanningStateModel.ItsSelectedEssid == null)
			{
				var wifiStats = _timeGraphDataService.ItsWiFiStatsTimeSegmentCollection;
				if (wifiStats == null || wifiStats.Count == 0)
				{
					return;
				}

				List<WiFiStatsTimeSegment> snapshot;
				try
				{
					// The snapshot can throw ArgumentException while the collection is being
					// modified. In that case this tick is skipped and the next tick tries again.
					snapshot = SafeToList(wifiStats, 3);
				}
				catch (ArgumentException snapException)
				{
					Logger.LogInfo($"[TimeGraphViewModel] Concurrent modification during WiFiStats snapshot: {snapException.Message}");
					return;
				}

				if (snapshot.Count == 0)
				{
					Logger.LogInfo("[TimeGraphViewModel] WiFiStats snapshot is empty after SafeToList");
					return;
				}

				var wifiStatsFirstTime = snapshot[0].ItsLastUpdated;
				UpdateTimeGraphsXToShowFullData(wifiStatsFirstTime);

				foreach (var wifiStatsSegment in snapshot)
				{
					// A segment whose value is missing falls back to the minimum, which is then
					// blanked to NaN below.
					var value = minChannelValue;
					switch (this._itsTimeGraphType)
					{
						case TimeGraphsType.CaptureNetworkTimeAverage:
							value = wifiStatsSegment.ItsCurrentNetworkTime.HasValue ? wifiStatsSegment.ItsCurrentNetworkTime.Value : value;
							break;
						case TimeGraphsType.SignalUtilization:
							value = wifiStatsSegment.ItsSignalUtilization.HasValue ? wifiStatsSegment.ItsSignalUtilization.Value : value;
							break;
						case TimeGraphsType.VisibleDwellTime:
							value = wifiStatsSegment.ItsVisibleDwellTime;
							break;
					}

					maxChannelValue = Math.Max(maxChannelValue, value);
					value = value <= minChannelValue ? double.NaN : value;
					if (wifiStatsSegment.ItsLastUpdated > _lastGraphedTimeGraphData)
					{
						_itsTimeGraphDataSeries.Append(wifiStatsSegment.ItsLastUpdated, value);
						hasData = true;
						_lastGraphedTimeGraphData = wifiStatsSegment.ItsLastUpdated;
					}
				}
			}
			else
			{
				var segmentCollection = _timeGraphDataService.GetTimeSegmentCollection(this._itsTimeGraphType);
				if (segmentCollection == null || segmentCollection.Count == 0)
				{
					return;
				}

				List<DeviceTimeSegment> snapshot;
				try
				{
					snapshot = SafeToList(segmentCollection, 3);
				}
				catch (ArgumentException snapException)
				{
					Logger.LogInfo($"[TimeGraphViewModel] Concurrent modification during TimeSegments snapshot: {snapException.Message}");
					return;
				}

				if (snapshot.Count == 0)
				{
					Logger.LogInfo($"[TimeGraphViewModel] {this._itsTimeGraphType} snapshot is empty after SafeToList");
					return;
				}

				var firstTime = snapshot[0].ItsLastUpdated;
				UpdateTimeGraphsXToShowFullData(firstTime);

				foreach (var segment in snapshot)
				{
					var value = minChannelValue;
					switch (this._itsTimeGraphType)
					{
						case TimeGraphsType.CaptureNetworkTimeAverage:
						case TimeGraphsType.SpectrumSignals:
						case TimeGraphsType.SpectrumAmplitudeAverage:
							value = segment.ItsAmplitude.HasValue ? segment.ItsAmplitude.Value : value;
							break;
						case TimeGraphsType.SignalUtilization:
							value = segment.ItsSignalUtilizationAverage.HasValue ? segment.ItsSignalUtilizationAverage.Value : value;
							break;
						case TimeGraphsType.NetworkSignalUtilizationAverage:
							value = segment.ItsNetworkSignalUtilizationAverage.HasValue ? segment.ItsNetworkSignalUtilizationAverage.Value : value;
							break;
						case TimeGraphsType.ChannelCapacity:
							value = segment.ItsChannelCapacity.HasValue ? segment.ItsChannelCapacity.Value : value;
							break;
						case TimeGraphsType.Bandwith80plut:
							// Bandwidth values are fractions, rounded to 3 places like spectrum
							// utilization.
							value = segment.ItsBandwith80Plus ?? value;
							value = Math.Round(value, 3);
							break;
						case TimeGraphsType.Utilization24Average:
							value = segment.ItsUtilization24Average.HasValue ? segment.ItsUtilization24Average.Value : value;
							break;
						case TimeGraphsType.TrafficLoadAverage:
							value = segment.ItsTrafficLoadAverage;
							break;
						case TimeGraphsType.BandwithLegacy:
							value = segment.ItsBandwithLegacy ?? value;
							break;
						case TimeGraphsType.SpectrumDutyCycle:
							value = segment.ItsDutyCycle ?? value;
							break;
						case TimeGraphsType.VisibleDwellTime:
							// A null segment yields 0, which is at or below a non-negative minimum
							// and so is drawn as a gap.
							value = segment != null ? segment.ItsVisibleDwellTime : 0;
							break;
					}

					maxChannelValue = Math.Max(maxChannelValue, value);
					value = value <= minChannelValue ? double.NaN : value;
					if (segment.ItsLastUpdated > _lastGraphedTimeGraphData)
					{
						_itsTimeGraphDataSeries.Append(segment.ItsLastUpdated, value);
						hasData = true;
						_lastGraphedTimeGraphData = segment.ItsLastUpdated;
					}
				}
			}

			if (hasData)
			{
				var isFractionalGraph = _itsTimeGraphType == TimeGraphsType.Bandwith80plut ||
				                        _itsTimeGraphType == TimeGraphsType.BandwithLegacy ||
				                        _itsTimeGraphType == TimeGraphsType.SpectrumUtilizationAverage;
				// This sets the top of the Y range from the largest value seen in this pass. For
				// fractional graphs, a max of 0.4567 gives ceil(45.67) / 100 = 0.46, so the top is
				// 0.56. For other graphs, a max of 37.2 gives 38, so the top is 48. The range is
				// only changed when at least one point was appended.
				var dataMax = isFractionalGraph
					? (Math.Ceiling(Math.Round(maxChannelValue * 100, 2)) / 100.0)
					: (Math.Ceiling(Math.Round(maxChannelValue, 2)));
				var maxRangeForPositiveHighlight = isFractionalGraph
					? dataMax + 0.1
					: dataMax + 10;
				// The range always starts at the design minimum, so the baseline never moves.
				ItsDataVisibleRange = new DoubleRange(minChannelValue, maxRangeForPositiveHighlight);
			}
		}
		/// <summary>
		/// Trims the time graph data series to the given time.
		/// </summary>
		/// <param name="dateTime">The date time.</param>
		private void UpdateTimeGraphsXToShowFullData(DateTime dateTime)
		{
			// Capture channel graphs trim every adapter series. All other graphs hold a single
			// series.
			if (_itsTimeGraphType == TimeGraphsType.ChannelCongestionEstimatedDuty)
			{
				foreach (var dataSeries in _adapterCaptureChannelDataDictionary.Values)
				{
					dataSeries.Trim(dateTime);
				}
				return;
			}
			_itsTimeGraphDataSeries.Trim(dateTime);
		}
		#endregion

		#region IDisposable Members
		public void Dispose()
		{
			_eventAggregator.GetEvent<LiveStatusChangedEvent>().Unsubscribe(AttachEventsForListeningToDataCollectionAndUIForRefreshing);
			_eventAggregator.GetEvent<TimeFrameUpdatedEvent>().Unsubscribe(ItsTimeFrameTimerElapsed);
			_eventAggregator.GetEvent<CentralTimerElapsedEvent>().Unsubscribe(HandleCentralTimerElapsed);
			_eventAggregator.GetEvent<ClearViewsRequestEvent>().Unsubscribe(this.HandleClearAllData);
			_eventAggregator.GetEvent<CoverageThresholdsViewEssidSelectionChangedEvent>().Unsubscribe(HandleEssidChanged);
			_eventAggregator.GetEvent<RestartCaptureRequestEvent>().Unsubscribe(this.HandleRestartCaptureRequestEvent);
			// Only the capture channel graph subscribed to the series list event, so only it
			// unsubscribes.
			if (ItsTimeGraphType == TimeGraphsType.ChannelCongestionEstimatedDuty)
			{
				_eventAggregator.GetEvent<CaptureChannelSeriesListChangedEvent>().Unsubscribe(HandleCaptureChannelSeriesListChanged);
			}
			// The timer handler checks this field for null, so clearing it stops any refresh that
			// still arrives after disposal.
			_renderableTimeGraphSeries = null;
		}
		#endregion
	}
}
