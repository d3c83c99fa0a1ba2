/*
 * Controller for a networks table that hands a nib-loaded NSTableView, an imported
 * ChannelNetworksTableViewModel and a fixed set of sortable column identifiers to
 * BaseTableViewController through its override properties. Every constructor path calls
 * Initialize, so the column list exists however the controller is created. MEF injects the view
 * model after construction, so the data-source subscription waits for OnImportsSatisfied rather
 * than the constructor. Dispose removes that same handler.
 */
using System;
using System.Linq;
using AppKit;
using Foundation;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Mac.Prismac;
using RalnoVan.NetworksPresenter.Mac.UI;
using RalnoVan.NetworksPresenter.Mac.ViewModels;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.NetworksPresenter.Mac.Controllers
{
    [Register("ChannelNetworksTableViewController")]
    [Export]
    public class ChannelNetworksTableViewController : BaseTableViewController, IPartImportsSatisfiedNotification
    {
        #region Fields

        private string[] _sortableColumnNames;

        [Import]
        private ChannelNetworksTableViewModel _viewModel;

		#endregion

        #region Outlets
        [Outlet]
        private NSTableHeaderView TableHeaderView { get; set; }

        [Outlet]
        private NSTableView TableView { get; set; }

        private void ReleaseDesignerOutlets()
        {
            if (TableHeaderView != null)
            {
                TableHeaderView.Dispose();
                TableHeaderView = null;
            }

            if (TableView != null)
            {
                TableView.Dispose();
                TableView = null;
            }
        }
        #endregion

		#region Constructors

		// Called when created from unmanaged code
		public ChannelNetworksTableViewController(IntPtr handle) : base(handle)
        {
            Initialize();
        }
        
        // Called when created directly from a XIB file
        [Foundation.Export("initWithCoder:")]
        public ChannelNetworksTableViewController(NSCoder coder) : base(coder)
        {
            Initialize();
        }
              
        public ChannelNetworksTableViewController() : base("ChannelNetworksTableView", NSBundle.MainBundle)
        {
            Initialize();
        }

        // Shared initialization code
        void Initialize()
        {
            // Six identifiers, returned unchanged by ItsSortableColumnNames; each must match a
            // column identifier in the nib to refer to that column.
            _sortableColumnNames = new string[] { "SsidColumn", "RadioColumn", "SignalColumn", "PhyTypeColumn", "MinColumn", "MaxColumn" };
        }

        #endregion

        #region PartImports method.
        public void OnImportsSatisfied()
        {
            // _viewModel is non-null only once MEF has satisfied the imports, so subscribing here
            // rather than in Initialize avoids dereferencing an unset field.
            ItsTableViewModel.DataSourceUpdatedEvent += DataSourceUpdatedEventHandler;
        }
        #endregion

        #region Object getter/setter        
        protected override NSTableView ItsTableView
        {
            get
            {
                // Null until the nib connects the outlet, and null again after
                // ReleaseDesignerOutlets clears it.
                return TableView;
            }
        }

        protected override BaseTableViewModel ItsTableViewModel
        {
            get
            {
                return _viewModel;
            }
        }

        protected override string[] ItsSortableColumnNames
        {
            get
            {
                return _sortableColumnNames;
            }
        }
        #endregion

        #region Disposal methods
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The handler is detached only on explicit disposal, matching the subscription
                // made in OnImportsSatisfied.
                ItsTableViewModel.DataSourceUpdatedEvent -= DataSourceUpdatedEventHandler;
            }

            base.Dispose(disposing);
        }
        #endregion
    }
}
