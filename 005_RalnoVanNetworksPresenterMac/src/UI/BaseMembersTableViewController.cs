/*
 * Base for tables that list the members of the selected network group. Once the imports are
 * filled, it listens for group selection on the UI thread and for data-source updates from the
 * view model. Choosing a group attaches the view model as the table's delegate and data source and
 * then reloads. A null group clears the selection and leaves the table without a data source.
 */
using System;
using System.ComponentModel.Composition;
using AppKit;
using Foundation;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.NetworksPresenter.Mac.ViewModels;
using ExportAttribute = Foundation.ExportAttribute;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
	public abstract class BaseMembersTableViewController : BaseTableViewController
	{
		/// <summary>
		/// The view model becomes the table's delegate and data source once a group is chosen, and
		/// it also answers GetSelectedMember.
		/// </summary>
		[Import]
		protected GroupMembersTableViewModel _viewModel;
		[Import]
		protected IEventAggregator _eventAggregator;

		protected override BaseTableViewModel ItsTableViewModel
		{
			get { return _viewModel; }
		}


		#region Constructors

		// Called when created from unmanaged code
		public BaseMembersTableViewController (IntPtr handle) : base (handle)
		{
		}
		
		// Called when created directly from a XIB file
		[Export ("initWithCoder:")]
		public BaseMembersTableViewController (NSCoder coder) : base (coder)
		{
		}
		
		// Call to load from the XIB/NIB file
		public BaseMembersTableViewController (string tableViewName, NSBundle bundle) : base (tableViewName, bundle)
		{
		}
		
		#endregion

		/// <summary>
		/// SetupEvents dereferences both imports, so this must run only after they are filled.
		/// </summary>
		public void OnImportsSatisfied()
		{
			SetupEvents();
		}

		private void SetupEvents()
		{
			_eventAggregator.GetEvent<NetworkGroupSelectedEvent>().SubscribeOnUIThread(GroupSelectedHandler);
			ItsTableViewModel.DataSourceUpdatedEvent += DataSourceUpdatedEventHandler;
		}

		private void GroupSelectedHandler(INetworkDataGroup group)
		{
			// Clearing the selection first keeps a row index from the previous group from staying
			// selected in the new group's rows.
			ItsTableView.DeselectAll(this);
			if (group == null)
			{
				ItsTableView.WeakDataSource = null;
				ItsTableView.WeakDataSource = null;
				return;
			}
			ItsTableView.WeakDelegate = _viewModel;
			ItsTableView.WeakDataSource = _viewModel;
			ReloadData();
		}

		public IAccessPoint GetSelectedMember()
		{
			return _viewModel.GetSelectedMember();
		}

		protected override void Dispose (bool disposing)
		{
			// Detaching before base disposal stops later data-source updates from reaching this
			// controller.
			ItsTableViewModel.DataSourceUpdatedEvent -= DataSourceUpdatedEventHandler;
			base.Dispose (disposing);
		}
	}
}
