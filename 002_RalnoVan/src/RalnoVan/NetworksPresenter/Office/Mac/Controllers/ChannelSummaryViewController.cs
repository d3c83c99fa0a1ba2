/*
 * Shows summary figures for one network channel in five text fields. Two event aggregator events
 * drive it. NetworkChannelSelectedEvent passes the chosen channel directly.
 * ChannelDataAvailableEvent makes it re-read ItsChannelDataProvider.ItsSelectedNetworkChannel, so
 * the figures refresh whenever new channel data arrives. Both paths go through
 * UpdateValuesForNetworkChannel, which leaves the fields unchanged for a null channel. The token
 * for the data-available subscription is stored so Dispose can remove that subscription.
 */
using System;
using System.ComponentModel.Composition;
using Foundation;
using AppKit;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Mac.Prismac;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.Inssider.Office.Services;
using RalnoVan.NetworksPresenter.Office.Mac;
using RalnoVan.Inssider.Office.Extensions;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.NetworksPresenter.Office.Mac.Controllers
{
    [RegionViewController("ChannelSummaryContentRegion"), Export, Register("ChannelSummaryViewController")]
    public class ChannelSummaryViewController : NSViewController, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Set by MEF and used only once imports are satisfied.
        /// </summary>
        [Import]
        IEventAggregator ItsEventAggregator;

		/// <summary>
		/// Source of the currently selected channel when fresh channel data arrives.
		/// </summary>
		[Import]
		ChannelDataProvider ItsChannelDataProvider;
        /// <summary>
        /// Returned by the ChannelDataAvailableEvent subscription and passed to Unsubscribe in
        /// Dispose.
        /// </summary>
        SubscriptionToken ItsChannelDataAvailableSubToken;

		#region ctor

		#region generated
		public ChannelSummaryViewController(IntPtr handle) : base (handle)
        {
        }

        [Foundation.Export("initWithCoder:")]
        public ChannelSummaryViewController(NSCoder coder) : base(coder)
        {
        }

        /// <summary>
        /// Loads the "ChannelSummaryView" nib from the main bundle.
        /// </summary>
        public ChannelSummaryViewController() : base("ChannelSummaryView", NSBundle.MainBundle)
        {
        }
		#endregion
		#endregion

		#region IPartImportsSatisfiedNotification implementation

		/// <summary>
		/// Both subscriptions wait until here because ItsEventAggregator is null until MEF injects
		/// it. The data-available handler is requested on ThreadOption.UIThread since it writes to
		/// text fields.
		/// </summary>
		public void OnImportsSatisfied ()
		{
			ItsEventAggregator.GetEvent<NetworkChannelSelectedEvent> ().Subscribe (HandleChannelSelectionChanged);
			ItsChannelDataAvailableSubToken = ItsEventAggregator.GetEvent<ChannelDataAvailableEvent> ().Subscribe (HandleChannelDataAvailable, RalnoVan.Infrastructure.Events.ThreadOption.UIThread, true);
		}
		#endregion

		#region Event Handlers
		void HandleChannelSelectionChanged(NetworkChannel networkChannel)
		{
			UpdateValuesForNetworkChannel(networkChannel);
		}
			
		/// <summary>
		/// A null channel returns early, keeping whatever values were shown before. Example: an
		/// ItsUtilization of 42.36 passes through "{0:N1}%" and displays as "42.4%". The on-channel
		/// and overlapping counts are shown as plain integers.
		/// </summary>
		void UpdateValuesForNetworkChannel(NetworkChannel networkChannel)
		{
			if (networkChannel == null) {
				return;
			}
			TotalAPsTextField.StringValue = networkChannel.ItsOnChannelNetworks.Count.ToString ();
			ChannelUtilizationTextField.StringValue = string.Format ("{0:N1}%", networkChannel.ItsUtilization);
			ChannelRSSITextField.StringValue = networkChannel.ItsMaxDbm.ConvertToFormattedDbmString ();
			TotalOverlappingTextField.StringValue = networkChannel.ItsOverlappingNetworks.Count.ToString ();
			OverlappingRSSITextField.StringValue = networkChannel.ItsMaxOverlappingDbm.ConvertToFormattedDbmString ();
		}
		/// <summary>
		/// The incoming list is ignored. The provider's selected channel is shown instead, and if
		/// none is selected the null check leaves the fields as they are.
		/// </summary>
		void HandleChannelDataAvailable(System.Collections.Generic.IList<NetworkChannel> networkChannels)
		{
			UpdateValuesForNetworkChannel (ItsChannelDataProvider.ItsSelectedNetworkChannel);
		}
		#endregion
		#region particle overrides
		/// <summary>
		/// Only the ChannelDataAvailableEvent subscription is removed, and only when disposing is
		/// true.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing) {
                ItsEventAggregator.GetEvent<ChannelDataAvailableEvent> ().Unsubscribe (ItsChannelDataAvailableSubToken);
            }
			base.Dispose (disposing);
		}
		#endregion

		/// <summary>
		/// Outlet for the maximum overlapping signal. The other four outlets below hold the
		/// channel's maximum signal, the network count, the overlapping count and the utilization.
		/// </summary>
		NSTextField _OverlappingRSSITextField;
		[Outlet]
		NSTextField OverlappingRSSITextField {
			get { return _OverlappingRSSITextField; }
			set { _OverlappingRSSITextField = value; }
		}

		NSTextField _ChannelRSSITextField;
		[Outlet]
		NSTextField ChannelRSSITextField {
			get { return _ChannelRSSITextField; }
			set { _ChannelRSSITextField = value; }
		}

		NSTextField _TotalAPsTextField;
		[Outlet]
		NSTextField TotalAPsTextField {
			get { return _TotalAPsTextField; }
			set { _TotalAPsTextField = value; }
		}

		NSTextField _TotalOverlappingTextField;
		[Outlet]
		NSTextField TotalOverlappingTextField {
			get { return _TotalOverlappingTextField; }
			set { _TotalOverlappingTextField = value; }
		}

		NSTextField _ChannelUtilizationTextField;
		[Outlet]
		NSTextField ChannelUtilizationTextField {
			get { return _ChannelUtilizationTextField; }
			set { _ChannelUtilizationTextField = value; }
		}

		/// <summary>
		/// Disposes and clears each connected text field outlet. Null checks skip any outlet that
		/// was never connected.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (OverlappingRSSITextField != null) {
				OverlappingRSSITextField.Dispose ();
				OverlappingRSSITextField = null;
			}
			if (ChannelRSSITextField != null) {
				ChannelRSSITextField.Dispose ();
				ChannelRSSITextField = null;
			}
			if (TotalAPsTextField != null) {
				TotalAPsTextField.Dispose ();
				TotalAPsTextField = null;
			}
			if (TotalOverlappingTextField != null) {
				TotalOverlappingTextField.Dispose ();
				TotalOverlappingTextField = null;
			}
			if (ChannelUtilizationTextField != null) {
				ChannelUtilizationTextField.Dispose ();
				ChannelUtilizationTextField = null;
			}
		}
	}
}
