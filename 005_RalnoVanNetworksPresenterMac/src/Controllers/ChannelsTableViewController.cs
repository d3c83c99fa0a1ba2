/*
 * Full channels table controller. It reuses ChannelPartialTableViewController's view model,
 * synchronizer handling and sortable-column mechanism, but it loads the ChannelsTableView nib,
 * exposes its own table outlet and adds seven more sortable columns.
 */
using System;
using System.Collections.Generic;
using AppKit;
using Foundation;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Mac.Prismac;
using RalnoVan.NetworksPresenter.Mac.ViewModels;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.NetworksPresenter.Mac.Controllers
{
    [Register("ChannelsTableViewController")]
    [Export]
    [RegionViewController("ChannelsTableContentRegion")]
    public class ChannelsTableViewController : ChannelPartialTableViewController
    {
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

        /// <summary>
        /// The base constructor runs first and its Initialize creates the two-entry list, so this
        /// Initialize can append to it. The result is nine identifiers, from ChannelColumn through
        /// WifiUtilizationColumn.
        /// </summary>
        public ChannelsTableViewController() : base("ChannelsTableView", NSBundle.MainBundle)
        {
            Initialize();
        }

        // Shared initialization code
        void Initialize()
        {
            _sortableColumnNames.AddRange(new List<string>
            { "BNetworksPresentColumn", "MaxOverlappingSignalColumn", "MaxSignalColumn", "OnChannelNetworksColumn", "OverlappingNetworksColumn", "BeaconOverheadColumn", "WifiUtilizationColumn" });
        }
        #endregion

        #region Object getter/setter
        public new NSView View
        {
            get
            {
                return base.View;
            }
        }

        /// <summary>
        /// With this override, inherited code such as the null check in the synchronizer handler
        /// sees this class's outlet instead of the base one.
        /// </summary>
        protected override NSTableView ItsTableView
        {
            get
            {
                return TableView;
            }
        }
        #endregion
    }
}
