/*
 * Builds and refreshes a channel airtime box-plot chart for one channel band, along with a
 * per-channel threshold line series. The constructor creates the two data series and their
 * renderable-series collections, sets the Y-axis layout by band and draws the threshold points. It
 * then subscribes to view-type, scanning-state and country events. View-type and scanning-state
 * events decide whether a central timer subscription is held, and each timer tick rebuilds the
 * box-plot series from the current networks and the airtime box-plot map. At most one timer
 * subscription is kept in _scanTimer, and Dispose releases it together with the event
 * subscriptions.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using RalnoVan.NetworksPresenter.Windows.Interfaces;
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using RalnoVan.WiFi.Core.Models;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Model.DataSeries;
using SciChart.Data.Model;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
   public class BaseChannelAirtimeViewModel : NotificationObject, IDisposable
   {
      #region Variables

      /// <summary>
      /// Box-plot points, one per matching network; cleared and refilled on every timer tick.
      /// </summary>
      private BoxPlotDataSeries<double, double> _channelAirtimeDataSeries;
      private bool _yAxisVisibilityFlag;
      private Thickness _yAxisBorderThickness;
      private Thickness _yAxisMargin;
      private DoubleRange _xAxisDataVisibleRange;
      /// <summary>
      /// Threshold points, one per available channel of the band; appended only, so it must be
      /// cleared before it is redrawn.
      /// </summary>
      private XyDataSeries<double, double> _thresholdDataSeries;
      private string _thresholdY1Value;
      /// <summary>
      /// Fixed at construction; it selects the networks, channels, axis range and Y-axis layout
      /// this instance shows.
      /// </summary>
      private readonly ChannelBand _channelBand;
      private ObservableCollection<IRenderableSeriesViewModel> _renderableSeriesInfoCollection;
      private ObservableCollection<IRenderableSeriesViewModel> _axisRenderableSeriesInfoCollection;
      private ViewType _selectedViewType;
      /// <summary>
      /// Token of the current CentralTimerElapsedEvent subscription, or null when no timer is
      /// active; it lets a new subscription replace the old one.
      /// </summary>
      private SubscriptionToken _scanTimer;
      private readonly IEventAggregator _eventAggregator;
      private readonly IThresholdDataService _thresholdDataService;
      private readonly IWiFiCollectionsService _wiFiCollectionsService;
      private readonly NetworkDrawingSizeInitializer _sizeInitializer;
      private readonly IChannelAirtimeBoxPlotService _channelAirtimeBoxPlotService;

      #endregion

      #region Property

      public bool ItsYAxisVisibilityFlag
      {
         get
         {
            return _yAxisVisibilityFlag;
         }
         set
         {
            // Skipping equal values avoids raising PropertyChanged when nothing changed; the other
            // notifying setters follow the same pattern.
            if ( _yAxisVisibilityFlag == value )
            {
               return;
            }

            _yAxisVisibilityFlag = value;
            RaisePropertyChanged( () => ItsYAxisVisibilityFlag );
         }
      }

      public Thickness ItsYAxisBorderThickness
      {
         get
         {
            return _yAxisBorderThickness;
         }
         set
         {
            if ( _yAxisBorderThickness == value )
            {
               return;
            }

            _yAxisBorderThickness = value;
            RaisePropertyChanged( () => ItsYAxisBorderThickness );
         }
      }

      public Thickness ItsBoxPlotXAxisMargin
      {
         get
         {
            return _yAxisMargin;
         }
         set
         {
            if ( _yAxisMargin == value )
            {
               return;
            }

            _yAxisMargin = value;
            RaisePropertyChanged( () => ItsBoxPlotXAxisMargin );
         }
      }

      public DoubleRange ItsXAxisDataVisibleRange
      {
         get
         {
            return _xAxisDataVisibleRange;
         }
         set
         {
            if ( _xAxisDataVisibleRange == value )
            {
               return;
            }

            _xAxisDataVisibleRange = value;
            RaisePropertyChanged( () => ItsXAxisDataVisibleRange );
         }
      }

      public string ItsThresholdHorizontalLineY1Value
      {
         get
         {
            return _thresholdY1Value;
         }
         set
         {
            if ( _thresholdY1Value == value )
            {
               return;
            }

            _thresholdY1Value = value;
            RaisePropertyChanged( () => ItsThresholdHorizontalLineY1Value );
         }
      }

      public ObservableCollection<IRenderableSeriesViewModel> ItsRenderableSeriesInfoCollection
      {
         get
         {
            return _renderableSeriesInfoCollection;
         }
         set
         {
            // Raises no change notification, so the collection is assigned once, while the
            // constructor runs.
            _renderableSeriesInfoCollection = value;
         }
      }

      public ObservableCollection<IRenderableSeriesViewModel> ItsAxisRenderableSeriesInfoCollection
      {
         get
         {
            return _axisRenderableSeriesInfoCollection;
         }
         set
         {
            _axisRenderableSeriesInfoCollection = value;
         }
      }

      #endregion

      #region Constructor

      [ImportingConstructor]
      public BaseChannelAirtimeViewModel( IEventAggregator eventAggregator,
                                          IWiFiCollectionsService wiFiCollectionsService,
                                          NetworkDrawingSizeInitializer sizeInitializer,
                                          IChannelAirtimeBoxPlotService channelAirtimeBoxPlotService,
                                          IThresholdDataService thresholdDataService,
                                          ChannelBand channelBand )
      {
         _channelBand = channelBand;
         _eventAggregator = eventAggregator;
         _thresholdDataService = thresholdDataService;
         _wiFiCollectionsService = wiFiCollectionsService;
         _sizeInitializer = sizeInitializer;
         _channelAirtimeBoxPlotService = channelAirtimeBoxPlotService;
         // Runs before the subscriptions so that _thresholdDataSeries exists before any
         // CountryChanged handler can call Clear on it.
         HandlePropertyChanged();
         HandleViewTypeSelected();
         HandleScanningStateChanged();
         HandleCountryChanged();
      }

      #endregion

      #region Other Methods

      private void HandleViewTypeSelected()
      {
         _eventAggregator
            .GetEvent<ViewTypeSelectedEvent>()
            .Subscribe( HandleViewTypeSelected );
      }

      private void HandleScanningStateChanged()
      {
         _eventAggregator
            .GetEvent<ScanningStateChangedEvent>()
            .Subscribe( HandleScanningStateChanged );
      }

      private void HandleCountryChanged()
      {
         _eventAggregator
            .GetEvent<CountryChangedEvent>()
            .Subscribe( HandleCountryChanged );
      }

      /// <summary>
      /// Clearing first matters because AddThresholdToDataSeries only appends; without it each
      /// country change would stack another copy of every threshold point.
      /// </summary>
      private void HandleCountryChanged( string country )
      {
         _thresholdDataSeries.Clear();
         DrawGraph();
      }

      private void HandlePropertyChanged()
      {
         // AcceptsUnsortedData lets points be appended in whatever X order the network list and
         // channel list give, rather than requiring ascending frequencies.
         _channelAirtimeDataSeries = new BoxPlotDataSeries<double, double> { AcceptsUnsortedData = true };

         _thresholdDataSeries = new XyDataSeries<double, double> { AcceptsUnsortedData = true };

         // Seeds the threshold text at construction; each timer tick refreshes it from the same
         // service.
         ItsThresholdHorizontalLineY1Value = _thresholdDataService.ThresholdValue.ToString();

         ItsRenderableSeriesInfoCollection = new ObservableCollection<IRenderableSeriesViewModel>()
                                                {
                                                   new ChannelAirtimeBoxPlotRenderableSeriesInfo()
                                                   {
                                                      RenderableSeriesDataSeries = _channelAirtimeDataSeries,
                                                      RenderableSeriesStyleKey = "_channelAirtimeRenderableSeriesStyle"
                                                   },
                                                };

         ItsAxisRenderableSeriesInfoCollection = new ObservableCollection<IRenderableSeriesViewModel>()
                                                {
                                                   new ChannelAirtimeBoxPlotAxisRenderableSeriesInfo()
                                                   {
                                                      RenderableSeriesDataSeries = _thresholdDataSeries,
                                                      RenderableSeriesStyleKey = "_channelAirtimeAxisRenderableSeriesStyle"
                                                   },
                                                };

         // Every band other than 6 GHz shows the Y axis with a 1-unit left border. For 6 GHz the
         // axis is hidden and the box-plot X axis gets a 31-unit left margin instead, so its plot
         // area keeps a left offset without a visible axis.
         if ( _channelBand != ChannelBand.SixGhz )
         {
            ItsYAxisVisibilityFlag = true;
            ItsYAxisBorderThickness = new Thickness( 1, 0, 0, 0 );
            ItsBoxPlotXAxisMargin = new Thickness( 0, 5, 0, 0 );
         }
         else
         {
            ItsYAxisVisibilityFlag = false;
            ItsYAxisBorderThickness = new Thickness();
            ItsBoxPlotXAxisMargin = new Thickness( 31, 5, 0, 0 );
         }

         DrawGraph();
      }

      /// <summary>
      /// A null argument is ignored, and the current timer subscription and stored view type stay
      /// as they were.
      /// </summary>
      private void HandleViewTypeSelected( ViewTypeSelectedEventArgs e )
      {
         if ( e is null )
         {
            return;
         }

         // Dropping any existing timer first keeps at most one tick subscription alive when the
         // view changes repeatedly.
         UnsubscribeScanTimer();
         _selectedViewType = e.ViewType;
         // The timer restarts only for the Assessment or Networks view when not paused; for any
         // other view, or when paused, ticks stop.
         if ( ( _selectedViewType == ViewType.Assessment || _selectedViewType == ViewType.Networks ) && e.IsPaused == false )
         {
            _scanTimer = _eventAggregator
                        .GetEvent<CentralTimerElapsedEvent>()
                        .Subscribe( HandleScanningStateChanged, true, null );
         }
      }

      /// <summary>
      /// Uses _selectedViewType as last set by a ViewTypeSelectedEvent; before any such event it
      /// holds the enum's default value.
      /// </summary>
      private void HandleScanningStateChanged( ScanningState scanningState )
      {
         UnsubscribeScanTimer();
         // && binds tighter than ||, so the test reads Scanning || (Paused && Assessment):
         // scanning always restarts the timer, while paused restarts it only in the Assessment
         // view.
         if ( scanningState == ScanningState.Scanning || scanningState == ScanningState.Paused && _selectedViewType == ViewType.Assessment )
         {
            _scanTimer = _eventAggregator
                        .GetEvent<CentralTimerElapsedEvent>()
                        .Subscribe( HandleScanningStateChanged, true, null );
         }
      }

      private void DrawGraph()
      {
         // The visible X range spans the first to the last X coordinate the size initializer gives
         // for this band.
         ItsXAxisDataVisibleRange = new DoubleRange( _sizeInitializer.GetFirstXCoordinate( _channelBand ), _sizeInitializer.GetLastXCoordinate( _channelBand ) );
         AddThresholdToDataSeries();
      }

      /// <summary>
      /// Timer tick handler; the tick value is ignored and only triggers a rebuild.
      /// </summary>
      private void HandleScanningStateChanged( long obj )
      {
         PerformEvery3Seconds();
      }

      private void AddThresholdToDataSeries()
      {
         // Each available channel yields one point at its center frequency with its own threshold,
         // so the series traces a per-channel threshold line.
         foreach ( var availableChannel in Channel.GetAvailableChannels( _channelBand, false ) )
         {
            _thresholdDataSeries.Append( availableChannel.ToCenterFrequency(), availableChannel.ToThreshold() );
         }
      }

      /// <summary>
      /// Rebuilds the box-plot series from scratch on each tick, so networks that vanished or
      /// changed channel drop out.
      /// </summary>
      private void PerformEvery3Seconds()
      {
         _channelAirtimeDataSeries.Clear();

         ItsThresholdHorizontalLineY1Value = _thresholdDataService.ThresholdValue.ToString();
         // ToList takes a snapshot of the matching networks before iterating.
         var networks = _wiFiCollectionsService.Networks.Where( HasMatchingChannelBand ).ToList();
         foreach ( var network in networks )
         {
            // Uses the network's active channel for this band, or its primary channel, as the key
            // into the airtime map.
            var channel = network.GetActiveChannelOrPrimaryChannel( _channelBand );
            var airtimeBoxPlotInfoMap = _channelAirtimeBoxPlotService.ItsChannelToAirtimeBoxPlotInfoMap;
            // Networks whose channel has no box-plot entry are skipped, so they draw no box.
            if ( airtimeBoxPlotInfoMap.ContainsKey( channel ) == false )
               continue;
            BoxPlotDataModel boxPlotData = airtimeBoxPlotInfoMap[channel].GetBoxPlotData();
            // Values go in median, min, lower quartile, upper quartile, max order at the network's
            // center frequency; several networks on one channel append the same box at their own
            // frequencies.
            _channelAirtimeDataSeries.Append( network.ToCenterFrequency(),
                              boxPlotData.ItsMedianValue,
                              boxPlotData.ItsMinValue,
                              boxPlotData.ItsLowerQuartile,
                              boxPlotData.ItsUpperQuartile,
                              boxPlotData.ItsMaxValue );
         }
      }

      private bool HasMatchingChannelBand( ChannelDetails network )
      {
         return network.ToChannelBand() == _channelBand;
      }

      /// <summary>
      /// Safe to call repeatedly: after the first call _scanTimer is null and later calls do
      /// nothing.
      /// </summary>
      private void UnsubscribeScanTimer()
      {
         if ( _scanTimer != null )
         {
            _eventAggregator
               .GetEvent<CentralTimerElapsedEvent>()
               .Unsubscribe( _scanTimer );
            _scanTimer = null;
         }
      }

      /// <summary>
      /// Removes the three event handlers added in the constructor and any active timer
      /// subscription, so no further ticks reach this instance.
      /// </summary>
      public void Dispose()
      {
         _eventAggregator
            .GetEvent<ViewTypeSelectedEvent>()
            .Unsubscribe( HandleViewTypeSelected );
         _eventAggregator
            .GetEvent<ScanningStateChangedEvent>()
            .Unsubscribe( HandleScanningStateChanged );
         _eventAggregator
            .GetEvent<CountryChangedEvent>()
            .Unsubscribe( HandleCountryChanged );
         UnsubscribeScanTimer();
      }

      #endregion
   }
}
