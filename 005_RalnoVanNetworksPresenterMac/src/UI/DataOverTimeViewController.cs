/*
 * Feeds the data-over-time graph hosted in the details footer region. When the nib wakes, it reads
 * the graph span in seconds from the settings and subscribes to three events. Member selection
 * records the chosen access point. Updates to the span setting replace the span. Each announcement
 * of available network data groups redraws the graph on the UI thread, passing the stores, colour
 * sources, span and last chosen access point to the outlet view.
 */
using System;
using Foundation;
using AppKit;
using RalnoVan.Inssider.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Services;
using System.ComponentModel.Composition;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.Inssider.Models;
using RalnoVan.Infrastructure.Mac.Prismac;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Models;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
	[Export]
	[RegionViewController("DetailsFooterRegion")]
	[Register("DataOverTimeViewController")]
	public class DataOverTimeViewController : NSViewController
	{
		[Import]
		private IEventAggregator _eventAggregator;

		[Import]
		private NetworkDataProvider _networkDataProvider;
		[Import]
		private RadioStore _radioStore;
		[Import]
		private AccessPointColorProvider _accessPointColorProvider;
		[Import]
		private InssiderColorFactory _colorFactory;
		[Import]
		private IAccessPointStore _accessPointStore;
		[Import]
		private IAppSettingsAccessor _settingsAccessor;
		/// <summary>
		/// Length of history the graph shows, built from a whole-second setting.
		/// </summary>
		private TimeSpan _graphSpan;
		/// <summary>
		/// Last access point chosen. It is null until a member selection arrives and is passed to
		/// the graph unchanged.
		/// </summary>
		private IAccessPoint _selectedBssid;
		/// <summary>
		/// Token for the group-available subscription, which is the one Dispose removes.
		/// </summary>
		private SubscriptionToken _token;
		private DataOverTimeView _networkDataOverTimeView;

		public new DataOverTimeView View
		{
			get { return (DataOverTimeView)base.View; }
		}

		[Outlet]
		private DataOverTimeView ItsNetworkDataOverTimeView
		{
			get { return _networkDataOverTimeView; }
			set { _networkDataOverTimeView = value; }
		}

		#region Constructors

		// Called when created from unmanaged code
		public DataOverTimeViewController(IntPtr handle) : base(handle)
		{}
		
		// Called when created directly from a XIB file
		[Foundation.Export("initWithCoder:")]
		public DataOverTimeViewController(NSCoder coder) : base(coder)
		{}

		public DataOverTimeViewController() : base("DataOverTimeView", NSBundle.MainBundle)
		{}

		#endregion

		public override void AwakeFromNib()
		{
			// TimeSpan(0, 0, s) carries seconds over into minutes, so a setting of 300 becomes
			// 00:05:00.
			_graphSpan = new TimeSpan(0, 0, _settingsAccessor.ReadDefaultSetting<int>("applicationTimeSpanSeconds"));
			// Selecting a member only stores it; the graph shows it at the next group-available
			// event.
			_eventAggregator.GetEvent<NetworkGroupMemberSelectedEvent>().Subscribe(MemberSelectedHandler);
			_token = _eventAggregator.GetEvent<NetworkDataGroupAvailableEvent>().Subscribe(
				CheckIfGraphPositionIsAvailable, threadOption: ThreadOption.UIThread, keepSubscriberReferenceAlive: true);
			// The filter lets through only changes to the span key, and the new span is set on the
			// publisher's thread.
			_eventAggregator.GetEvent<AppSettingUpdatedEvent<int>>().Subscribe(e => _graphSpan = new TimeSpan(0, 0, e.NewValue),
				ThreadOption.PublisherThread, false, e => e.Key == "applicationTimeSpanSeconds");

		}

		protected override void Dispose(bool disposing)
		{
			_eventAggregator.GetEvent<NetworkDataGroupAvailableEvent>().Unsubscribe(_token);
			base.Dispose(disposing);
		}

		private void CheckIfGraphPositionIsAvailable(NetworkDataGroupCollectionInfo nd)
		{
			ConstructGraphData();
		}

		private void MemberSelectedHandler(IAccessPoint accessPoint)
		{
			_selectedBssid = accessPoint;
		}

		private void ConstructGraphData ()
		{
			// The outlet must already be connected, which holds once the nib has woken.
			ItsNetworkDataOverTimeView.SetData(_networkDataProvider, _radioStore, _colorFactory, _accessPointColorProvider, _graphSpan, _selectedBssid);
		}

		private void ReleaseDesignerOutlets()
		{
			if (ItsNetworkDataOverTimeView != null)
			{
				ItsNetworkDataOverTimeView.Dispose();
				ItsNetworkDataOverTimeView = null;
			}
		}
	}
}
