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
using RalnoVan.WiFi.Events;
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

		/// <summary>
		/// The graph follows the network data provider's publications (its radio groups when the radio grouping is
		/// selected, its ESSID groups otherwise, as the provider filtered them) and the control's size; each redraws it.
		/// </summary>
		protected BaseNetworkViewModel(IEventAggregator eventAggregator, INetworkDataProvider networkDataProvider, IGroupColorProvider colorProvider,
			AxesBrushProvider axesBrushProvider, NetworkDrawingSizeInitializer networkDrawingSizeInitializer)
		{
			_eventAggregator = eventAggregator;
			_networkDataProvider = networkDataProvider;
			_colorProvider = colorProvider;
			_axesBrushProvider = axesBrushProvider;
			_networkDrawingSizeInitializer = networkDrawingSizeInitializer;
			ItsSizeChangedCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(size =>
			{
				ItsViewModelControlSize = (Size)size;
				Draw();
			});
			_eventAggregator.GetEvent<DataUpdatedEvent>().Subscribe(args =>
			{
				ItsSelectedGroupType = _networkDataProvider.ItsSelectedGroupType;
				// A copy: the provider's lists are live, and the drawable reads the groups twice.
				_networkDataGroups = new List<INetworkDataGroup>(ItsSelectedGroupType == GroupType.Radio ? args.ItsRadioGroups : args.ItsEssidGroups);
				Draw();
			}, ThreadOption.UIThread, true);
		}

		/// <summary>
		/// Every access point of the groups that is on the band (066 DrawableEssidGroup), at the control's size. No
		/// groups or no size: no image. The axes brush provider holds no axis brushes, and no axes are drawn.
		/// </summary>
		private void Draw()
		{
			ItsCompositeImageSource = null;
			if (_networkDataGroups != null && _controlSize.Width >= 1 && _controlSize.Height >= 1)
			{
				_lastWidth = _controlSize.Width;
				var drawable = new Drawing.DrawableEssidGroup(_networkDataGroups, _colorProvider, ItsChannelBand, null, null);
				drawable.SetNetworkDrawingSize(_networkDrawingSizeInitializer, ItsChannelBand);
				ItsCompositeImageSource = drawable.GetBitmap(new Drawing.SizeParameters((int)_controlSize.Width, (int)_controlSize.Height));
			}
			RaisePropertyChanged(() => ItsCompositeImageSource);
		}
	}
}
