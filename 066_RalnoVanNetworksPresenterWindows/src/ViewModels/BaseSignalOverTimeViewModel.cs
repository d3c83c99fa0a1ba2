/*
 * Base view model for a graph of signal values over time, built as separate bitmaps for the x
 * axis, y axis, gridlines and plotted content. Size changes come in through the size command or
 * the control-size property. Both lead to UpdateGraph, which redraws only when forced or when the
 * last scan is more than 300 ms newer than the one last drawn. It redraws both axes when they are
 * missing or flagged stale, otherwise only the x axis, then asks the subclass for the content
 * image through CreateGraphImage. Event subscriptions made at construction keep the time window,
 * scale factor and signal threshold current, and the _updateYAxis flag links the bound setters to
 * the next axis redraw.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Models;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Inssider.Drawing;
using RalnoVan.NetworksPresenter.Windows.Drawing;
using RalnoVan.WiFiAnalytics.Models;
using Microsoft.Practices.Prism.Commands;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
	public abstract class BaseSignalOverTimeViewModel : NotificationObject
	{
		#region Private Variables

		/// <summary>
		/// Pixel layout shared by every drawing method: a 35-unit y-axis strip on the left and a
		/// 25-unit-high x-axis strip at the bottom.
		/// </summary>
		private const int XAxisOffset = 35;
		private const int YAxisOffset = 35;
		private const int XAxisSize = 25;

		private readonly IEventAggregator _eventAggregator;
		private readonly IAppSettingsAccessor _settingsAccessor;
		private readonly ITimeframeSynchronizer _timeframeSynchronizer;
		private NetworkDrawingSizeInitializer _sizeInitializer;
		
		protected readonly ScanningStateModel _scanningStateModel;
		private int _yAxisMin = -70;
		private int _yAxisMax = -55;
		private int _yAxisStepSize = 5;
		private BitmapSource _compositeImageSource;
		internal TimeSpan TimeWindow;
		private Size _viewModelControlSize;
		private BitmapSource _xAxisImageSource;
		private BitmapSource _yAxisImageSource;
		private BitmapSource _yAxisLinesImageSource;
		
		private int _signalThreshold;
		private float _scaleFactor = 1;
		/// <summary>
		/// Set whenever the y bounds or control size change, and cleared only by DrawBothAxes, so
		/// the next UpdateGraph redraws the y axis and gridlines.
		/// </summary>
		private bool _updateYAxis = false;
		/// <summary>
		/// Starts at DateTime.MinValue, so the first real scan passes the 300 ms throttle in
		/// UpdateGraph.
		/// </summary>
		private DateTime _lastScanDateTime;
		
		#endregion

		#region Constructors

		public BaseSignalOverTimeViewModel(IEventAggregator eventAggregator, IAppSettingsAccessor setttingsAccessor, ITimeframeSynchronizer timeframeSynchronizer, ScanningStateModel scanningStateModel)
		{
			_eventAggregator = eventAggregator;
			_settingsAccessor = setttingsAccessor;
			_timeframeSynchronizer = timeframeSynchronizer;
			_scanningStateModel = scanningStateModel;

			SetUpCommand();
		}

		#endregion

		#region Private Methods

		private void SetUpCommand()
		{
			ItsSizeChangedCommand = new DelegateCommand<object>(SizeChangedCommand);
			// The setting is in seconds and is cast to int, so any fractional part is dropped.
			TimeWindow = new TimeSpan(0, 0, (int)_timeframeSynchronizer.ApplicationTimeSpanSeconds);
			_sizeInitializer = new NetworkDrawingSizeInitializer(_eventAggregator);
			SubscribeToEvents();
		}

		/// <summary>
		/// The parameter must be a boxed Size or the cast throws. A redraw happens only if the
		/// stored size is non-zero and the new one differs by at least one unit: 400x300 against
		/// 400.5x300 does nothing, while 400x301 forces a redraw.
		/// </summary>
		private void SizeChangedCommand(object param)
		{
			var size = (Size)param;

			if (!_viewModelControlSize.Equals(size))
			{
				var zeroSizePresent = _viewModelControlSize.Width <= 0 || _viewModelControlSize.Height <= 0;
				if (zeroSizePresent)
				{
					return;
				}

				if (Math.Abs(_viewModelControlSize.Width - size.Width) >= 1 || Math.Abs(_viewModelControlSize.Height - size.Height) >= 1)
				{
					UpdateGraph(true);
				}
			}
		}

		private void SubscribeToEvents()
		{
			// The filter passes only the time-span setting, and the last argument false keeps only
			// a weak reference to this subscriber.
			_eventAggregator.GetEvent<AppSettingUpdatedEvent<int>>().Subscribe(UpdateTimeFrame, ThreadOption.PublisherThread, false, setting => setting.Key == "applicationTimeSpanSeconds");

			// The new scale factor is only stored and takes effect at the next drawing.
			_eventAggregator.GetEvent<WindowScalingEvent>().Subscribe(_ => _scaleFactor = _);
			_eventAggregator.GetEvent<PrimarySignalThresholdChangedEvent>().Subscribe(_ => ItsSignalThreshold = _);
		}

		private void UpdateTimeFrame(AppSetting<int> setting)
		{
			// No redraw happens here; the new window is used the next time an axis is drawn.
			TimeWindow = new TimeSpan(0, 0, setting.NewValue);
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Widens the bounds so a value keeps a full step of margin. With max -55 and step 5, a
		/// value of -58 exceeds -60 and max becomes -53. With min -70, a value of -68 is below -65
		/// and min becomes -73.
		/// </summary>
		protected void UpdateYAxisBounds(int yValue)
		{
			int maxValue = ItsYAxisMax - ItsYAxisStepSize;
			if (yValue > maxValue)
			{
				ItsYAxisMax = yValue + ItsYAxisStepSize;
			}

			if (yValue < ItsYAxisMin + ItsYAxisStepSize)
			{
				ItsYAxisMin = yValue - ItsYAxisStepSize;
			}
		}

		protected void UpdateGraph(bool forceUpdate = false)
		{
			// The scan time is recorded even on a forced update, so a forced draw also resets the
			// throttle.
			if (forceUpdate || _lastScanDateTime.AddMilliseconds(300) < _scanningStateModel.ItsLastScanDateTime)
			{
				_lastScanDateTime = _scanningStateModel.ItsLastScanDateTime;
			}
			else
			{
				return;
			}

			// A control not yet laid out has a zero dimension, and drawing then would produce
			// empty bitmaps.
			if (Math.Abs(ItsViewModelControlSize.Height) < 0.001 || Math.Abs(ItsViewModelControlSize.Width) < 0.001)
			{
				return;
			}

			if (ItsXAxisImageSource == null || ItsYAxisImageSource == null || _updateYAxis)
			{
				DrawBothAxes();
			}
			else
			{
				DrawXAxis();
			}

			DrawContent();
		}

		protected void DrawContent()
		{
			if (IsLargeEnough() == false)
			{
				return;
			}

			// Clamped to the plotting area, the control minus the y-axis strip and the x-axis
			// strip.
			var spSubtotal = GetSizeParameters();

			ItsCompositeImageSource = CreateGraphImage(spSubtotal);
		}

		internal bool IsLargeEnough()
		{
			int width = (int)_viewModelControlSize.Width;
			int height = (int)_viewModelControlSize.Height;

			// A 35-unit-wide or 25-unit-high control leaves no plotting area, so nothing is drawn.
			return (width - YAxisOffset > 0 && (height - XAxisSize) > 0);
		}

		protected void DrawBothAxes()
		{
			if (IsLargeEnough() == false)
			{
				return;
			}

			var levels = new List<int>();

			// This forces the minimum to be a multiple of ten.
			int intMin = _yAxisMin / 10 * 10;
			// C# integer division truncates toward zero, so min -73 gives -70. With max -53 the
			// levels are -70 and -60, and the max itself is excluded.
			for (int i = intMin; i < _yAxisMax; i += 10)
			{
				levels.Add(i);
			}

			var yAxisDrawData = new YAxisSignalDrawableData(NetworkGraphYAxisAlignmentEnum.RightAlignment, levels, _yAxisMin, _yAxisMax, XAxisSize, 5, _scaleFactor, null);
			var yAxisLinesData = new GraphAmpitudeLinesDrawableData(NetworkGraphYAxisAlignmentEnum.RightAlignment, levels, _yAxisMin, _yAxisMax, 0);
			var xAxisData = new XAxisOverTimeDrawableData(TimeWindow, _scanningStateModel.ItsLastScanDateTime, _scaleFactor);

			// The x-axis bitmap spans the width minus the y-axis strip, the y-axis bitmap spans
			// the full height, and the gridlines cover the plotting area.
			ItsXAxisImageSource = xAxisData.GetBitmap(new SizeParameters((int)_viewModelControlSize.Width - XAxisOffset, XAxisSize, _scaleFactor));
			ItsYAxisImageSource = yAxisDrawData.GetBitmap(new SizeParameters(YAxisOffset, (int)_viewModelControlSize.Height, _scaleFactor));
			ItsYAxisLinesImageSource = yAxisLinesData.GetBitmap(new SizeParameters((int)_viewModelControlSize.Width - XAxisOffset, (int)_viewModelControlSize.Height - XAxisSize, _scaleFactor));
			_updateYAxis = false;
		}

		protected void DrawXAxis()
		{
			var drawData = new XAxisOverTimeDrawableData(TimeWindow, _scanningStateModel.ItsLastScanDateTime, _scaleFactor);
			ItsXAxisImageSource = drawData.GetBitmap(new SizeParameters((int)_viewModelControlSize.Width - XAxisOffset, XAxisSize, _scaleFactor));
		}

		#endregion

		#region Internal Methods

		internal SizeParameters GetSizeParameters()
		{
			// Clamped at zero so a small control never yields negative bitmap sizes.
			int height = (int)Math.Max(_viewModelControlSize.Height - XAxisSize, 0);

			return new SizeParameters((int)Math.Max(_viewModelControlSize.Width - YAxisOffset, 0), height, _scaleFactor);
		}

		/// <summary>
		/// The base returns null, which clears the composite image. Subclasses supply the actual
		/// content.
		/// </summary>
		internal virtual BitmapSource CreateGraphImage(SizeParameters sizeParameters)
		{
			return null;
		}

		#endregion

		#region Public Properties

		public BitmapSource ItsCompositeImageSource
		{
			get => _compositeImageSource;
			set
			{
				if (ReferenceEquals(value, _compositeImageSource))
				{
					return;
				}

				_compositeImageSource = value;
				// Freezing makes the bitmap immutable, which lets WPF use it from threads other
				// than the one that created it.
				_compositeImageSource?.Freeze();
				RaisePropertyChanged(() => ItsCompositeImageSource);
			}
		}

		public ICommand ItsSizeChangedCommand { get; protected set; }

		/// <summary>
		/// Assigning a new size marks the axes stale and forces a full redraw, bypassing the scan
		/// throttle.
		/// </summary>
		public Size ItsViewModelControlSize
		{
			get => _viewModelControlSize;
			set
			{
				if (!_viewModelControlSize.Equals(value))
				{
					_viewModelControlSize = value;
					_updateYAxis = true;
					UpdateGraph(true);
				}
			}
		}

		public BitmapSource ItsXAxisImageSource
		{
			get => _xAxisImageSource;
			set
			{
				if (ReferenceEquals(value, _xAxisImageSource))
				{
					return;
				}

				_xAxisImageSource = value;
				_xAxisImageSource?.Freeze();
				RaisePropertyChanged(() => ItsXAxisImageSource);
			}
		}

		public BitmapSource ItsYAxisImageSource
		{
			get => _yAxisImageSource;
			set
			{
				if (ReferenceEquals(value, _yAxisImageSource))
				{
					return;
				}

				_yAxisImageSource = value;
				_yAxisImageSource?.Freeze();
				RaisePropertyChanged(() => ItsYAxisImageSource);
			}
		}

		public BitmapSource ItsYAxisLinesImageSource
		{
			get => _yAxisLinesImageSource;
			set
			{
				if (ReferenceEquals(value, _yAxisLinesImageSource))
				{
					return;
				}

				_yAxisLinesImageSource = value;
				_yAxisLinesImageSource?.Freeze();
				RaisePropertyChanged(() => ItsYAxisLinesImageSource);
			}
		}

		public int ItsSignalThreshold
		{
			get => _signalThreshold;
			// Raises a change notification even when the value is unchanged.
			private set
			{
				_signalThreshold = value;
				RaisePropertyChanged(() => ItsSignalThreshold);
			}
		}

		public int ItsYAxisMin
		{
			get => _yAxisMin;
			// Changing a bound neither redraws nor notifies; it only marks the axes for redraw on
			// the next UpdateGraph.
			set
			{
				if (value == _yAxisMin)
				{
					return;
				}

				_yAxisMin = value;
				_updateYAxis = true;
			}
		}

		public int ItsYAxisMax
		{
			get => _yAxisMax;
			set
			{
				if (value == _yAxisMax)
				{
					return;
				}

				_yAxisMax = value;
				_updateYAxis = true;
			}
		}

		public int ItsYAxisStepSize
		{
			get => _yAxisStepSize;
			// Unlike the bounds, changing the step does not mark the axes stale.
			set => _yAxisStepSize = value;
		}

		#endregion
	}
}
