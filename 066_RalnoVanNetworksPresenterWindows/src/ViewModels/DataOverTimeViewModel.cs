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
using RalnoVan.NetworksPresenter.Windows.Helpers;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Extensions;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;


namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
	/// <summary>
	/// Signal strength over time view model, exported through MEF and bound to DataOverTimeView.
	/// </summary>
	[Export]
	public class DataOverTimeViewModel : NotificationObject
	{
		private BitmapSource _compositeImageSource;
		/// <summary>
		/// DataOverTimeView binds its Image to this with Stretch None, so the bitmap must already
		/// match the control size. The setter raises no change notification.
		/// </summary>
		public BitmapSource ItsCompositeImageSource
		{
			get { return _compositeImageSource; }
			set { _compositeImageSource = value; }
		}
		/// <summary>
		/// DataOverTimeView.ControlSize executes this with the new Size on each set, so it must
		/// accept a Size parameter.
		/// </summary>
		public ICommand ItsSizeChangedCommand { get; protected set; }
		public Size ItsViewModelControlSize
		{
			get { return _controlSize; }
			set { _controlSize = value; }
		}

		private BitmapSource _imageXAxisSource;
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

		/// <summary>
		/// Time window used for the last render.
		/// </summary>
		private TimeSpan _lastIterationTimeSpan;

		private Size _controlSize;
		private double _lastWidth;
		private readonly INetworkDataProvider _networkDataProvider;
		private readonly IEventAggregator _eventAggregator;

		private readonly RadioStore _radioStore;

		private readonly AccessPointColorProvider _accessPointColorProvider;
		/// <summary>
		/// Radio that was selected most recently.
		/// </summary>
		private IAccessPoint _lastSelectedRadio;
		private readonly IAppSettingsAccessor _appSettings;
		private readonly ITimeframeSynchronizer _timeframeSynchronizer;
		internal WifiDrawingVisualRenderer _axesDrawer;
	}
}
