/*
 * Holds the time window shared by the charts and turns it into a visible date range and a
 * seconds-based x-axis range. The window length starts from the timeframe synchronizer's option,
 * read as a whole number of seconds, and is replaced whenever a TimeFrameUpdatedEvent arrives.
 * Every CentralTimerElapsedEvent recomputes both ranges from the navigation service's start and
 * end times, so a new length shows up only on the next tick.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Tonic.Common.Events;
using RalnoVan.Tonic.Common.Interfaces;
using RalnoVan.WiFiAnalytics.Models;
using System;
using System.ComponentModel.Composition;
using SciChart.Data.Model;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
    [Export]
    public class CommonTimeAxisViewModel : NotificationObject
    {
        private IEventAggregator _eventAggregator;
        private ITimeframeSynchronizer _timeframeSynchronizer = null;
        private ICaptureNavigationWindowService _navigationService = null;
        /// <summary>
        /// Starts as DateRange.Today in the constructor and changes only on timer ticks after that.
        /// </summary>
        private DateRange _itsTimeVisibleRange = null;
        private ScanningStateModel _scanningStateModel = null;
        private DoubleRange _itsXAxisRange;
        /// <summary>
        /// Length of the trailing window shown while a capture is viewed; it is not used in the
        /// other mode.
        /// </summary>
        private TimeSpan _graphDataCaptureLength;

        public DateRange ItsTimeVisibleRange
        {
            get { return _itsTimeVisibleRange; }
            set
            {
                // Assigning a value equal under == raises no change notification.
                if (_itsTimeVisibleRange == value)
                    return;

                _itsTimeVisibleRange = value;
                RaisePropertyChanged(() => ItsTimeVisibleRange);
            }
        }

        public DoubleRange ItsXAxisRange
        {
            get { return _itsXAxisRange; }
            set
            {
                if (_itsXAxisRange == value)
                    return;

                _itsXAxisRange = value;
                RaisePropertyChanged(() => ItsXAxisRange);
            }

        }


        [ImportingConstructor]
        public CommonTimeAxisViewModel(IEventAggregator eventAggregator, ScanningStateModel scanningStateModel, ITimeframeSynchronizer timeframeSynchronizer, ICaptureNavigationWindowService captureNavigationWindowService)
        {
            _eventAggregator = eventAggregator;
            _scanningStateModel = scanningStateModel;
            _timeframeSynchronizer = timeframeSynchronizer;
            _navigationService = captureNavigationWindowService;
            // The option is cast to int and used as seconds, so an option that casts to 60 gives a
            // 60-second length and an initial x range of 0 to 60.
            _graphDataCaptureLength = new TimeSpan(0, 0, (int)_timeframeSynchronizer.ItsTimeframeOption);
            // Set on the field, not the property, so no notification is raised before any binding
            // exists.
            _itsXAxisRange = new DoubleRange(0, _graphDataCaptureLength.TotalSeconds);
            ItsTimeVisibleRange = DateRange.Today;
            _eventAggregator.GetEvent<CentralTimerElapsedEvent>().Subscribe(OnCentralTimerElapsed, false);

            _eventAggregator.GetEvent<TimeFrameUpdatedEvent>().Subscribe(OnTimeFrameUpdated, false);
        }

        private void OnTimeFrameUpdated(TimeSpan timeFrame)
        {
            // Only stores the length; the ranges pick it up on the next timer tick.
            _graphDataCaptureLength = timeFrame;
        }

        /// <summary>
        /// The parameter carried by the timer event is not used; only the tick itself matters.
        /// </summary>
        private void OnCentralTimerElapsed(long OnCentralTimerElapsed)
        {
            // When viewing a capture, the window is the configured length ending at the navigation
            // end time; otherwise it covers the navigation service's whole start-to-end span.
            if(_scanningStateModel.IsViewingCapture)
            {
                DateTime upperBound = _navigationService.ItsEndTime;
                // For example, an end time of 12:05:00 with a 60-second length gives 12:04:00 to
                // 12:05:00 and an x range of 0 to 60.
                DateTime lowerBound = upperBound.Subtract(_graphDataCaptureLength);

                ItsTimeVisibleRange = new DateRange(lowerBound, upperBound);
                ItsXAxisRange = new DoubleRange(0, _graphDataCaptureLength.TotalSeconds);
            }
            else
            {
                DateTime lowerBound = _navigationService.ItsStartTime;
                DateTime upperBound = _navigationService.ItsEndTime;
                TimeSpan visibleSpan = upperBound.Subtract(lowerBound);
                ItsTimeVisibleRange = new DateRange(lowerBound, upperBound);
                // For example, a start of 10:00 and an end of 10:30 give an x range of 0 to 1800
                // seconds.
                ItsXAxisRange = new DoubleRange(0, visibleSpan.TotalSeconds);
            }
        }
    }
}
