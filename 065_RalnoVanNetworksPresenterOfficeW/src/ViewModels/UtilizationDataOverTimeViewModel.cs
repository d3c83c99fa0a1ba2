/*
 * Exported view model for a utilization-over-time chart drawn as bitmaps. It keeps timestamped
 * float-array samples in a current list and a history list, holds two channel sweep data sets and
 * a channel, and exposes a composite chart image with separate X and Y axis images. It also tracks
 * a time frame and the control size, and offers a size-changed command.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Helpers;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Services;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiSpy.Services;

namespace RalnoVan.NetworksPresenter.Office.Windows.ViewModels
{
    [Export]
    public class UtilizationDataOverTimeViewModel : NotificationObject
    {
        /// <summary>
        /// Each entry pairs a sample time with an array of floats. Both lists are readonly
        /// references, so their contents can change but the lists are not replaced after
        /// construction.
        /// </summary>
        internal readonly IList<KeyValuePair<DateTime, float[]>> utilizationSamples;
        internal readonly IList<KeyValuePair<DateTime, float[]>> utilizationSamplesHistory;
        private ChannelSweepData itsChannelSweepData2;
        private ChannelSweepData itsChannelSweepData1;
        private NetworkChannel itsNetworkChannel;
        // 'itsEventAggregator' is used in MEF for construction
        private readonly IEventAggregator itsEventAggregator;
        private BitmapSource m_CompositeImageSource;
        private BitmapSource m_XAxisImageSource;
        private BitmapSource m_YAxisImageSource;
        private TimeSpan itsTimeframe;
        private Size itsControlSize;
        private readonly IAppSettingsAccessor appSettingsAccessor;
        private readonly ITimeframeSynchronizer timeframeSynchronizer;
        private readonly InssiderColorFactory inssiderColorFactory;
        /// <summary>
        /// Assigning a new image only stores it and raises no change notification.
        /// </summary>
        public BitmapSource ItsCompositeImageSource
        {
            get { return m_CompositeImageSource; }
            set { m_CompositeImageSource = value; }
        }
        public ICommand ItsSizeChangedCommand { get; protected set; }
        /// <summary>
        /// This property is separate from the itsControlSize field; setting one does not change the
        /// other.
        /// </summary>
        public Size ItsViewModelControlSize { get; set; }
        public BitmapSource ItsXAxisImageSource { get; set; }
        public BitmapSource ItsYAxisImageSource { get; set; }
        object itsCompositeSeriesData;
        object itsCompositeSegments;
        double itsXInterval;
        private ICommand m_ItsSizeChanged;
    }
}
