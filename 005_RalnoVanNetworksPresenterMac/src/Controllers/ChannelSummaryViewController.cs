/*
 * Fills five summary labels with statistics for a network channel: the on-channel network count,
 * spectrum utilization and strongest on-channel signal, plus the overlapping network count and its
 * strongest signal. Once MEF has injected it, it listens on the event bus for two triggers. One is
 * a channel-selection event that carries the channel. The other is a channel-data event whose list
 * is ignored; instead the channel provider's currently selected channel is re-read. Both paths end
 * in FindChannelKeyStatistics. Only the channel-data subscription keeps a token, and Dispose uses
 * it to unsubscribe.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Mac.Prismac;
using AppKit;
using System;
using RalnoVan.NetworksPresenter.Mac.Services;
using Foundation;
using System.Collections.Generic;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Services;
using RalnoVan.Inssider.Office.Services;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Office.Events;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.NetworksPresenter.Mac.Controllers
{
    [Export]
	[Register("ChannelSummaryViewController")]
	public class ChannelSummaryViewController : NSViewController, IPartImportsSatisfiedNotification
    {
		#region Constructors

		public ChannelSummaryViewController (IntPtr handle) : base (handle)
		{
		}

		[Foundation.Export ("initWithCoder:")]
		public ChannelSummaryViewController (NSCoder coder) : base (coder)
		{
		}

		public ChannelSummaryViewController () : base ("ChannelSummaryView", NSBundle.MainBundle)
		{
		}
		#endregion

		#region Fields
		[Import]
		private IEventAggregator _eventBus;

		[Import]
		private ChannelDataProvider _channelDataProvider;

		private SubscriptionToken _channelDataAvailableEventToken;
		#endregion

		#region PartImports method.
		public void OnImportsSatisfied()
        {
			_eventBus.GetEvent<NetworkChannelSelectedEvent>().Subscribe(ChannelSelectedEventHandler);
			// Delivered with ThreadOption.UIThread; the token is stored so Dispose can remove
			// exactly this subscription.
			_channelDataAvailableEventToken = _eventBus.GetEvent<ChannelDataAvailableEvent>().Subscribe(ChannelDataAvailableEventHandler, ThreadOption.UIThread, true);
		}
        #endregion

        #region EventBus handlers
        private void ChannelSelectedEventHandler(NetworkChannel channel)
		{
			FindChannelKeyStatistics(channel);
		}

		private void FindChannelKeyStatistics(NetworkChannel channel)
		{
			// With a null channel the labels keep their previous text.
			if (channel == null)
			{
				return;
			}

			_onChannelNetworksLabel.StringValue = channel.ItsOnChannelNetworks.Count.ToString();
			// One decimal place plus a percent sign, e.g. 42.57 becomes "42.6%"; the decimal
			// separator follows the current culture.
			_wifiUtilizationLabel.StringValue = String.Format("{0:N1}%", channel.ItsSpectrumUtilization);
			// A null maximum is shown as "-"; otherwise, e.g., -61.2 gives "-61 dBm".
			_onChannelNetworksMaxSignalLabel.StringValue = channel.ItsMaxDbm.ConvertToFormattedDbmString();
			_overlappingNetworksLabel.StringValue = channel.ItsOverlappingNetworks.Count.ToString();
			_overlappingNetworksMaxSignalLabel.StringValue = channel.ItsMaxOverlappingDbm.ConvertToFormattedDbmString();
		}

		private void ChannelDataAvailableEventHandler(IList<NetworkChannel> channelsToDisplay)
		{
			// The payload is not used; the label values come from whichever channel the provider
			// currently reports as selected.
			FindChannelKeyStatistics(_channelDataProvider.ItsSelectedNetworkChannel);
		}
		#endregion

		#region Disposal methods
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_eventBus.GetEvent<ChannelDataAvailableEvent>().Unsubscribe(_channelDataAvailableEventToken);
			}

			base.Dispose(disposing);
		}
		#endregion

		#region Outlets
		[Outlet]
		private NSTextField _overlappingNetworksMaxSignalLabel { get; set; }

		[Outlet]
		private NSTextField _onChannelNetworksMaxSignalLabel { get; set; }

		[Outlet]
		private NSTextField _onChannelNetworksLabel { get; set; }

		[Outlet]
		private NSTextField _overlappingNetworksLabel { get; set; }

		[Outlet]
		private NSTextField _wifiUtilizationLabel { get; set; }

		private void ReleaseDesignerOutlets()
		{
			if (_overlappingNetworksMaxSignalLabel != null)
			{
				_overlappingNetworksMaxSignalLabel.Dispose();
				_overlappingNetworksMaxSignalLabel = null;
			}

			if (_onChannelNetworksMaxSignalLabel != null)
			{
				_onChannelNetworksMaxSignalLabel.Dispose();
				_onChannelNetworksMaxSignalLabel = null;
			}

			if (_onChannelNetworksLabel != null)
			{
				_onChannelNetworksLabel.Dispose();
				_onChannelNetworksLabel = null;
			}

			if (_overlappingNetworksLabel != null)
			{
				_overlappingNetworksLabel.Dispose();
				_overlappingNetworksLabel = null;
			}

			if (_wifiUtilizationLabel != null)
			{
				_wifiUtilizationLabel.Dispose();
				_wifiUtilizationLabel = null;
			}
		}
		#endregion
    }
}
