/*
 * Produces the signal-over-time image for the selected network data group. The size command the
 * view runs on resize, the selected-group-changed event and the data-updated event all lead to the
 * same Draw, and both events are delivered on the UI thread. Each draw reads the group and the
 * timeframe setting afresh and copies each member's RSSI history into a sorted series. It hands
 * those series to a DataOverTimeDrawableData and publishes the resulting bitmap through
 * ItsCompositeImageSource.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Helpers;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Services;
using RalnoVan.Inssider.ViewModels;
using RalnoVan.Inssider.Windows.Helpers;
using RalnoVan.Inssider.Windows.Interfaces;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Infrastructure.Windows.UI;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Extensions;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;


namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
	[Export]
	public class DataOverTimeViewModel : NotificationObject
	{
		private BitmapSource _compositeImageSource;
		/// <summary>
		/// The setter raises no change notification; Draw raises it itself after every assignment,
		/// and any other writer would have to do the same.
		/// </summary>
		public BitmapSource ItsCompositeImageSource
		{
			get { return _compositeImageSource; }
			set { _compositeImageSource = value; }
		}
		public ICommand ItsSizeChangedCommand { get; protected set; }
		public Size ItsViewModelControlSize
		{
			get { return _controlSize; }
			set { _controlSize = value; }
		}

		private BitmapSource _imageXAxisSource;
		/// <summary>
		/// Neither axis image setter raises a change notification, so a bound view does not see
		/// later assignments.
		/// </summary>
		public BitmapSource ItsXAxisImageSource
		{
			get { return _imageXAxisSource; }
			set
			{
				_imageXAxisSource = value;
			}
		}

		private BitmapSource _imageYAxisSource;
		public BitmapSource ItsYAxisImageSource
		{
			get { return _imageYAxisSource; }
			set
			{
				_imageYAxisSource = value;
			}
		}

		private TimeSpan _lastIterationTimeSpan;

		private Size _controlSize;
		private double _lastWidth;
		private readonly INetworkDataProvider _networkDataProvider;
		private readonly IEventAggregator _eventAggregator;

		private readonly RadioStore _radioStore;

		private readonly AccessPointColorProvider _accessPointColorProvider;
		private IAccessPoint _lastSelectedRadio;
		private readonly IAppSettingsAccessor _appSettings;
		private readonly ITimeframeSynchronizer _timeframeSynchronizer;
		internal WifiDrawingVisualRenderer _axesDrawer;

		[ImportingConstructor]
		public DataOverTimeViewModel(IEventAggregator eventAggregator, INetworkDataProvider networkDataProvider, RadioStore radioStore,
			AccessPointColorProvider accessPointColorProvider, IAppSettingsAccessor appSettings)
		{
			_eventAggregator = eventAggregator;
			_networkDataProvider = networkDataProvider;
			_radioStore = radioStore;
			_accessPointColorProvider = accessPointColorProvider;
			_appSettings = appSettings;
			// The parameter is unboxed to Size, so a null argument throws NullReferenceException
			// and any other type throws InvalidCastException.
			ItsSizeChangedCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(size =>
			{
				ItsViewModelControlSize = (Size)size;
				Draw();
			});
			// The final true keeps a strong reference to the handler, so this view model stays
			// subscribed, and alive, for as long as the aggregator.
			_eventAggregator.GetEvent<SelectedDataGroupChangedEvent>().Subscribe(args => Draw(), ThreadOption.UIThread, true);
			_eventAggregator.GetEvent<DataUpdatedEvent>().Subscribe(args => Draw(), ThreadOption.UIThread, true);
		}

		/// <summary>
		/// One line per member of the selected group: its signal over the application's time span (the stored
		/// timeframe, as the timeframe synchronizer and the Mac time graph read it) up to now, in its access point
		/// colour, over the network graphs' signal range, at the control's size. No group, span or size: no image.
		/// </summary>
		private void Draw()
		{
			INetworkDataGroup group = _networkDataProvider.ItsSelectedGroupViewModel;
			// The setting is read as whole seconds, so 300 gives five minutes; zero or a negative
			// value leads to an empty image below.
			_lastIterationTimeSpan = TimeSpan.FromSeconds(_appSettings.ReadDefaultSetting<int>(AppSettings.TimeframeSelectedTimeframe));
			// Widths or heights under one pixel count as no size; a width of 0.6 would otherwise
			// truncate to a zero-pixel bitmap.
			if (group == null || _lastIterationTimeSpan <= TimeSpan.Zero || _controlSize.Width < 1 || _controlSize.Height < 1)
			{
				ItsCompositeImageSource = null;
				RaisePropertyChanged(() => ItsCompositeImageSource);
				return;
			}
			_lastWidth = _controlSize.Width;
			// One timestamp is both the right edge of the drawing and the end of the history
			// window, so the two line up.
			DateTime now = DateTime.Now;
			// A fresh initializer is made on each draw only to read its y-axis RSSI bounds.
			var signalRange = new NetworkDrawingSizeInitializer();
			var drawable = new Drawing.DataOverTimeDrawableData(_lastIterationTimeSpan, now, signalRange.GetYAxisMinRssi(), signalRange.GetYAxisMaxRssi());
			foreach (IAccessPoint accessPoint in group.ItsMembers)
			{
				var signal = new System.Collections.Generic.SortedList<DateTime, float>();
				// The history starts at now minus the span: at time T with a 300 second span,
				// readings from T minus 300 seconds onward are used.
				foreach (var reading in accessPoint.GetRssiHistorySinceTimeThreshold(now - _lastIterationTimeSpan))
				{
					// The indexer, unlike Add, does not throw on a repeated timestamp; the later
					// reading replaces the earlier one.
					signal[reading.Key] = reading.Value;
				}
				drawable.AddDrawableLine(signal, _accessPointColorProvider.GetAccessPointColor(accessPoint).ToFrozenSolidBrush(), System.Windows.Media.DashStyles.Solid);
			}
			// The int casts truncate, so a width of 640.7 gives a 640 pixel bitmap.
			ItsCompositeImageSource = drawable.GetBitmap(new Drawing.SizeParameters((int)_controlSize.Width, (int)_controlSize.Height));
			RaisePropertyChanged(() => ItsCompositeImageSource);
		}
	}
}
