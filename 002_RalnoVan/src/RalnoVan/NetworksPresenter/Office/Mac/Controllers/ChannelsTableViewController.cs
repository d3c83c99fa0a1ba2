/*
 * Controller for a channels table loaded from the ChannelsTableView nib in the main bundle. It
 * hands the nib's table view to the base class through ItsTableView. At construction it registers
 * the column identifiers the base may sort on.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using AppKit;
using Foundation;
using RalnoVan.Infrastructure.Mac.Interfaces;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.NetworksPresenter.Mac.ViewModels;
using CoreGraphics;

namespace RalnoVan.NetworksPresenter.Office.Mac.Controllers
{
    [Register("ChannelsTableViewController")]
    [System.ComponentModel.Composition.Export]
    public class ChannelsTableViewController : ChannelPartialTableViewController
    {
        private NSTableHeaderView _headerView;
        private NSTableView _tableView;

        [Outlet]
        NSTableHeaderView HeaderView
        {
            get { return _headerView; }
            set { _headerView = value; }
        }

        [Outlet]
        NSTableView TableView
        {
            get { return _tableView; }
            set { _tableView = value; }
        }

        /// <summary>
        /// Disposes each connected outlet and clears it, so a later call finds null and skips it.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (HeaderView != null)
            {
                HeaderView.Dispose();
                HeaderView = null;
            }

            if (TableView != null)
            {
                TableView.Dispose();
                TableView = null;
            }
        }

        public ChannelsTableViewController()
            : base("ChannelsTableView", NSBundle.MainBundle)
        {
            Initialize();
        }

        private void Initialize()
        {
            // Only these column identifiers are added to the base class's sortable list; this
            // controller adds no other column.
            _sortableColumnNames.AddRange(new List<string> { "BNetworksPresentColumn", "MaxOverlappingSignalColumn", "MaxSignalColumn", "OnChannelNetworksColumn", "OverlappingNetworksColumn" });
        }

        public new NSView View
        {
            get
            {
                return base.View;
            }
        }

        /// <summary>
        /// The base class reaches the table only through this property, so it is null until the nib
        /// connects the TableView outlet.
        /// </summary>
        protected override NSTableView ItsTableView
        {
            get { return TableView; }
        }
    }
}
