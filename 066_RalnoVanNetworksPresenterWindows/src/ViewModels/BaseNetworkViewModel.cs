using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Helpers;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.ViewModels;
using RalnoVan.Inssider.Windows.Helpers;
using RalnoVan.Inssider.Windows.Services;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Extensions;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Services;
using RalnoVan.WiFi.Models;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
	/// <summary>
	/// Shared state for the channel band graphs. Each subclass supplies the band and the y-axis
	/// alignment it draws.
	/// </summary>
	public abstract class BaseNetworkViewModel : NotificationObject
	{
		private BitmapSource _compositeImageSource;
		/// <summary>
		/// The setter raises no change notification, so the view's Image binding does not see a
		/// replaced bitmap on its own.
		/// </summary>
		public BitmapSource ItsCompositeImageSource
		{
			get { return _compositeImageSource; }
			set { _compositeImageSource = value; }
		}
		/// <summary>
		/// Last control size given to the view model. It is also exposed through
		/// ItsViewModelControlSize.
		/// </summary>
		protected Size _controlSize;
		protected readonly IGroupColorProvider _colorProvider;
		protected readonly IEventAggregator _eventAggregator;
		protected readonly AxesBrushProvider _axesBrushProvider;
		public GroupType ItsSelectedGroupType { get; private set; }
		private List<INetworkDataGroup> _networkDataGroups;

		public ICommand ItsSizeChangedCommand { get; protected set; }

		public Size ItsViewModelControlSize
		{
			get { return _controlSize; }
			set { _controlSize = value; }
		}

		protected INetworkDataProvider _networkDataProvider;
		protected readonly NetworkDrawingSizeInitializer _networkDrawingSizeInitializer;

		/// <summary>
		/// The band determines which channels the graph and its axes show.
		/// </summary>
		protected abstract ChannelBand ItsChannelBand { get; set; }
		protected abstract NetworkGraphYAxisAlignmentEnum ItsNetworkGraphYAxisAlignment { get; set; }

		/// <summary>
		/// The x- and y-axis images are kept apart from the composite plot so each one can be
		/// replaced on its own.
		/// </summary>
		private BitmapSource _imageXAxisSource;
		public BitmapSource ItsXAxisImageSource
		{
			get { return _imageXAxisSource; }
			set { _imageXAxisSource = value; }
		}

		private BitmapSource _imageYAxisSource;
		public BitmapSource ItsYAxisImageSource
		{
			get { return _imageYAxisSource; }
			set { _imageYAxisSource = value; }
		}

		internal WifiDrawingVisualRenderer _axesDrawer;
		/// <summary>
		/// Width used for the last render.
		/// </summary>
		private double _lastWidth;
	}
}
