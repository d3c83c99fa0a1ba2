/*
 * Holds the state behind a channel airtime chart. Public collections of SciChart renderable series
 * view models and a visible X range are exposed for binding, and private fields cache per-channel
 * box-plot data and a last-minute airtime series. The class is exported through MEF so a container
 * can supply it.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Drawing;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using RalnoVan.NetworksPresenter.Windows.Models;
using RalnoVan.NetworksPresenter.Windows.Views;
using RalnoVan.Windows;
using RalnoVan.WiFi.Core;
using RalnoVan.WiFi.Core.Enums;
using RalnoVan.WiFi.Core.Events;
using RalnoVan.WiFi.Core.Interfaces;
using SciChart.Charting.Model.ChartSeries;
using SciChart.Charting.Model.DataSeries;
using SciChart.Data.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    [Export]
    public class ChannelAirtimeViewModel : NotificationObject
    {
        public Size ItsViewModelControlSize { get; set; }
        public DoubleRange ItsXAxisDataVisibleRange { get; set; }
        /// <summary>
        /// Auto-properties raise no change notification even though the class derives from
        /// NotificationObject, so assigning a new collection is not seen by a view still bound to
        /// the old instance; changing the existing collection's contents is.
        /// </summary>
        public ObservableCollection<IRenderableSeriesViewModel> ItsRenderableSeriesInfoCollection { get; set; }
        public ObservableCollection<IRenderableSeriesViewModel> ItsAxisRenderableSeriesInfoCollection { get; set; }

        private bool itsRedrawFlag;
        private double itsScrollPosition;
        private TimeSpan itsTimeSpanSinceLastRedraw;
        private DateTime itsLastUpdatedTime;
        private NetworkGraphBandFilters itsBandFilter;
        private DoubleRange itsControlVisibleRange;
        private Size itsSizeOfControl;

        private readonly IEventAggregator itsEventAggregator;
        private readonly IWiFiCollectionsService itsWiFiCollectionsService;
        private readonly NetworkDrawingSizeInitializer itsNetworkDrawingSizeInitializer;

        /// <summary>
        /// Keyed by uint; Dictionary.Add throws on a duplicate key, so each key maps to exactly one
        /// ChannelAirtimeBoxPlotDataInfo.
        /// </summary>
        private Dictionary<uint, ChannelAirtimeBoxPlotDataInfo> itsChannelDataInfoCollection;
        private BoxPlotDataSeries<double, double> itsBoxPlotDataSeries;
        private XyDataSeries<double, double> itsLastMinuteAirtimeDataSeries;

        private ObservableCollection<IRenderableSeriesViewModel> itsAirtimeOverTimeSeriesCollection;
        private ObservableCollection<IRenderableSeriesViewModel> itsChannelAirtimeSeriesCollection;
    }
}
