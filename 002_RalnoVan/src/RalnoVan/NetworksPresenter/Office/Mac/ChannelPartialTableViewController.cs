/*
 * Defines the channel table's column identifiers and a controller that supplies
 * BaseTableViewController with the table outlet, the imported ChannelTableViewModel, and the
 * sortable column names. Only the channel and channel utilization columns are sortable; the other
 * five identifiers are left out of that list. After MEF satisfies the imports, the controller
 * subscribes the base update handler to the view model's DataSourceUpdatedEvent, and it removes
 * that handler in Dispose.
 */
using System.Linq;
using AppKit;
using Foundation;
using System.ComponentModel.Composition;
using RalnoVan.NetworksPresenter.Office.Mac.ViewModels;
using RalnoVan.Infrastructure.Mac.Prismac;
using RalnoVan.NetworksPresenter.Mac.UI;
using RalnoVan.Inssider.Enums;
using RalnoVan.NetworksPresenter.Mac.Interfaces;
using RalnoVan.WiFi.Enums;
using System.Collections.Generic;
using RalnoVan.NetworksPresenter.Mac.ViewModels;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;
using ChannelTableViewModel = RalnoVan.NetworksPresenter.Office.Mac.ViewModels.ChannelTableViewModel;

namespace RalnoVan.NetworksPresenter.Office.Mac
{
	public static class ChannelTable
	{
		public static class ColumnIdentifiers
		{
			public const string CHANNEL = "ChannelColumn";
			public const string CHANNEL_UTILIZATION = "ChannelUtilizationColumn";
			public const string ON_CHANNEL_NETWORKS = "OnChannelNetworksColumn";
			public const string MAX_SIGNAL = "MaxSignalColumn";
			public const string OVERLAPPING_NETWORKS = "OverlappingNetworksColumn";
			public const string MAX_OVERLAPPING_SIGNAL = "MaxOverlappingSignalColumn";
			public const string B_NETWORKS_PRESENT = "BNetworksPresentColumn";			
		}
	}
}

namespace RalnoVan.NetworksPresenter.Office.Mac.Controllers
{
	[Register ("ChannelPartialTableViewController")]
	[Export]	
	public class ChannelPartialTableViewController : BaseTableViewController, IPartImportsSatisfiedNotification, IGroupTableViewController
	{
		/// <summary>
		/// Injected by MEF and exposed to the base class as ItsTableViewModel. It is null until
		/// composition completes.
		/// </summary>
		[Import]
		protected ChannelTableViewModel _viewModel;
		/// <summary>
		/// Kept as a protected list. ItsSortableColumnNames copies it into a new array on every
		/// read, so later changes show up on the next read.
		/// </summary>
		protected List<string> _sortableColumnNames;		

		NSTableView _RalnoVanTableView;
		[Outlet]
		NSTableView RalnoVanTableView {
			get { return _RalnoVanTableView; }
			set { _RalnoVanTableView = value; }
		}

		#region Accessors
		/// <summary>
		/// Hides the inherited View, returning the same object typed as AppKit.NSView.
		/// </summary>
		public new AppKit.NSView View {
			get { return base.View; }
		}
		protected override RalnoVan.NetworksPresenter.Mac.ViewModels.BaseTableViewModel ItsTableViewModel {
			get {
				return _viewModel;
			}
		}

		protected override NSTableView ItsTableView {
			get {
				return RalnoVanTableView;
			}
		}

		protected override string[] ItsSortableColumnNames {
			get {
				return _sortableColumnNames.ToArray ();
			}
		}
		#endregion
		#region Constructors
		public ChannelPartialTableViewController () : base ("ChannelPartialTableView", NSBundle.MainBundle)
		{
			ConstructorInternal ();
		}

		/// <summary>
		/// Lets a caller load a different nib while keeping the same two sortable columns.
		/// </summary>
		public ChannelPartialTableViewController (string table, NSBundle bundle) : base (table, bundle)
		{
			ConstructorInternal ();
		}
		private void ConstructorInternal ()
		{
			// Only these two identifiers are sortable.
			_sortableColumnNames = new List<string> (){ChannelTable.ColumnIdentifiers.CHANNEL, ChannelTable.ColumnIdentifiers.CHANNEL_UTILIZATION};
		}
		#endregion

		#region BaseTableViewController overrides
		#region IPartImportsSatisfiedNotification implementation

		/// <summary>
		/// Subscribing waits until here because _viewModel is not yet injected during construction.
		/// </summary>
		public void OnImportsSatisfied ()
		{	
			SubscribeToDataSourceUpdates ();
		}
		#endregion

		private void SubscribeToDataSourceUpdates ()
		{
			ItsTableViewModel.DataSourceUpdatedEvent += DataSourceUpdatedEventHandler;
		}

		#region particle overrides
		/// <summary>
		/// The handler is removed whether or not disposing is true, before the base class disposes.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			ItsTableViewModel.DataSourceUpdatedEvent -= DataSourceUpdatedEventHandler;
			
			base.Dispose (disposing);
		}
		#endregion
		#endregion

		#region IGroupTableViewController implementation
		public void HandleDisplayMode (GroupTableDisplayMode displayMode)
		{
		}

		public void ResetDisplayMode ()
		{
		}
		public void UpdateTableForGroupType (GroupType groupType)
		{
		}
		#endregion

		/// <summary>
		/// Disposes and clears the table outlet if it was connected.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (RalnoVanTableView != null) {
				RalnoVanTableView.Dispose ();
				RalnoVanTableView = null;
			}
		}
	}
}
