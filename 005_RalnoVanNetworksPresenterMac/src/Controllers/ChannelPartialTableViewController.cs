/*
 * Base controller for channel tables. It supplies the imported ChannelTableViewModel, its table
 * outlet and a growable list of sortable column identifiers to BaseTableViewController, and it
 * shows or hides the spectrum-utilization column to follow the synchronizer's ItsWiSpyActiveFlag.
 * After MEF imports are satisfied it listens to both the view model's data updates and the
 * synchronizer's property changes. Synchronizer notifications are marshalled to the UI dispatcher
 * before the column is touched. UpdateTableForGroupType applies the same rule directly, but only
 * for GroupType.Office. Subclasses can pass another nib name and append column identifiers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using Foundation;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Mac.Prismac;
using RalnoVan.NetworksPresenter.Mac.UI;
using RalnoVan.WiFi.Enums;
using RalnoVan.NetworksPresenter.Mac.Interfaces;
using RalnoVan.NetworksPresenter.Mac.ViewModels;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Services;
using RalnoVan.Infrastructure.ViewModels;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.NetworksPresenter.Mac.Controllers
{
    [Register("ChannelPartialTableViewController")]
    [Export]
    public class ChannelPartialTableViewController : BaseTableViewController, IGroupTableViewController, IPartImportsSatisfiedNotification
    {
        #region Fields
        [Import]
        protected ChannelTableViewModel _viewModel;

        [Import]
        private ActiveWiSpyStateSynchronizer _activeWiSpyStateSynchronizer;

        /// <summary>
        /// Protected and mutable so derived controllers can append identifiers after this class's
        /// Initialize has created the list with two entries.
        /// </summary>
        protected List<string> _sortableColumnNames;
        #endregion

        #region Outlets
        [Outlet]
        private NSTableView TableView { get; set; }

        private void ReleaseDesignerOutlets()
        {
            if (TableView != null)
            {
                TableView.Dispose();
                TableView = null;
            }
        }
        #endregion

        #region Constructors
        public ChannelPartialTableViewController() : base("ChannelPartialTableView", NSBundle.MainBundle)
        {
            Initialize();
        }

        /// <summary>
        /// Lets a subclass load a different nib while still running this class's Initialize, so
        /// _sortableColumnNames exists before the subclass's own constructor body runs.
        /// </summary>
        public ChannelPartialTableViewController(string table, NSBundle bundle) : base(table, bundle)
        {
            Initialize();
        }

        // Shared initialization code
        void Initialize()
        {
            _sortableColumnNames = new List<string> { "ChannelColumn", "SpectrumUtilizationColumn" };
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

        protected override BaseTableViewModel ItsTableViewModel
        {
            get
            {
                return _viewModel;
            }
        }

        protected override NSTableView ItsTableView
        {
            get
            {
                return TableView;
            }
        }

        protected override string[] ItsSortableColumnNames
        {
            get
            {
                // A new array on each read, so callers can't change the list through it.
                return _sortableColumnNames.ToArray();
            }
        }
        #endregion

        #region PartImports method.
        public void OnImportsSatisfied()
        {
            ItsTableViewModel.DataSourceUpdatedEvent += DataSourceUpdatedEventHandler;
            _activeWiSpyStateSynchronizer.PropertyChanged += ActiveWiSpyStateSynchronizerStateChangedHandler;
        }
        #endregion

        #region ActiveWiSpyStateSynchronizer methods
        /// <summary>
        /// Any property change on the synchronizer triggers this. It does nothing until the table
        /// outlet is connected; otherwise it defers the column update to the UI dispatcher.
        /// </summary>
        protected virtual void ActiveWiSpyStateSynchronizerStateChangedHandler(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (ItsTableView == null)
            {
                return;
            }

            _uiDispatcher.BeginInvoke(new Action(ShowHideWifiUtilizationBasedOnWifiStream));
        }

        private void ShowHideWifiUtilizationBasedOnWifiStream()
        {
			// The column is visible exactly when the flag is set: a true flag gives Hidden =
			// false.
			FindColumnFromIdentifier("SpectrumUtilizationColumn").Hidden = !_activeWiSpyStateSynchronizer.ItsWiSpyActiveFlag;
        }
        #endregion

        #region Disposal methods
        protected override void Dispose(bool disposing)
        {
            ItsTableViewModel.DataSourceUpdatedEvent -= DataSourceUpdatedEventHandler;
            _activeWiSpyStateSynchronizer.PropertyChanged -= ActiveWiSpyStateSynchronizerStateChangedHandler;
            base.Dispose(disposing);
        }
        #endregion

        #region GroupTableViewController methods
        public void HandleDisplayMode(GroupTableDisplayMode displayMode)
        {

        }

        public void ResetDisplayMode()
        {

        }

        public void UpdateTableForGroupType(GroupType groupType)
        {
            // Other group types leave the column's visibility unchanged.
            if (groupType == GroupType.Office)
            {
                ShowHideWifiUtilizationBasedOnWifiStream();
            }
        }
        #endregion
    }
}
