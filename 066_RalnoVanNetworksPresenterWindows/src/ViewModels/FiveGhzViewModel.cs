/*
 * Band graph view model for ChannelBand.FiveGhz. The base class subscribes to data updates,
 * handles the size command and draws. This subclass only supplies the band and y-axis alignment
 * through field-backed overrides and exposes a visibility flag.
 */
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Drawing;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Helpers;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Windows.Helpers;
using RalnoVan.Inssider.Windows.ViewModels;
using RalnoVan.Inssider.Windows.Events;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Services;
using RalnoVan.Infrastructure.ViewModels;

using System.ComponentModel.Composition;

namespace RalnoVan.NetworksPresenter.Windows.ViewModels
{
	[Export]
	public class FiveGhzViewModel : BaseNetworkViewModel
	{
		private bool _isVisible;
		/// <summary>
		/// Nothing here assigns it, so it keeps the enum's default unless something sets it through
		/// the property.
		/// </summary>
		private NetworkGraphYAxisAlignmentEnum _networkGraphYAxisAlignment;
		private ChannelBand _channelBand;

		[ImportingConstructor]
		public FiveGhzViewModel(IEventAggregator eventAggregator, INetworkDataProvider networkDataProvider, IGroupColorProvider colorProvider,
			AxesBrushProvider axesBrushProvider, NetworkDrawingSizeInitializer networkDrawingSizeInitializer)
			: base(eventAggregator, networkDataProvider, colorProvider, axesBrushProvider, networkDrawingSizeInitializer)
		{
			// The base constructor has already subscribed to data updates by this point, so a draw
			// running before this line would read the enum's default band.
			ItsChannelBand = ChannelBand.FiveGhz;
		}

		protected override NetworkGraphYAxisAlignmentEnum ItsNetworkGraphYAxisAlignment
		{
			get { return _networkGraphYAxisAlignment; }
			set { _networkGraphYAxisAlignment = value; }
		}

		protected override ChannelBand ItsChannelBand
		{
			get { return _channelBand; }
			set { _channelBand = value; }
		}

		/// <summary>
		/// Raises no change notification, so a binding does not refresh when code changes it.
		/// </summary>
		public bool ItsVisibilityFlag
		{
			get
			{
				return _isVisible;
			}

			set
			{
				_isVisible = value;
			}
		}
	}
}
