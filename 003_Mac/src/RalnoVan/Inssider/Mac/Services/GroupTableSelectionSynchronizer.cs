/*
 * Keeps the group details pane in step with group selection and group type. StartSynching picks
 * the group table controller, lays out the table and details for the current group type, then
 * subscribes to selection changes, group-type changes and the details header's close button. Every
 * open or close path ends in DoShowDetails, which records the open state, refreshes the header,
 * switches the table's display mode around the show or hide step and publishes
 * DetailsVisibilityChangedEvent. _selectedGroupType decides whether selections may open details
 * and which details view appears.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Mac.Services;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Mac.Controllers;
using RalnoVan.Inssider.Mac.Interfaces;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Services;
using RalnoVan.NetworksPresenter.Mac.Events;
using RalnoVan.NetworksPresenter.Mac.Interfaces;
using RalnoVan.NetworksPresenter.Mac.UI;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Inssider.Mac.Services
{
    public class GroupTableSelectionSynchronizer : IGroupTableSelectionSynchronizer, IGroupDetailsSynchronizer
    {
        [Import]
        private EssidMembersTableViewController _essidMembersMemberTableViewController;
        [Import]
        private RadioMembersTableViewController _radioMembersMemberTableViewController;
        [Import]
        private SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;
        /// <summary>
        /// Written only in SetupViewsForSelectedGroupType; selection handling and the details view
        /// choice read it.
        /// </summary>
        protected GroupType _selectedGroupType;

        protected readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// True while the details pane is shown; DoShowDetails sets it before anything else, so the
        /// display-mode hooks read the new value.
        /// </summary>
        protected bool _detailsOpenFlag;
        /// <summary>
        /// SetupViewsForSelectedGroupType and DoShowDetails both call into this controller, so it
        /// has to be set before either runs; StartSynching assigns it first.
        /// </summary>
        protected IGroupTableViewController _currentGroupTableViewController;

        [Import]
        protected GroupTableViewController _groupTableViewController;
        [Import]
        protected RegionManager _regionManager;
        [Import]
        protected MainWindowController _mainWindowController;
        [Import]
        protected GroupDetailsHeaderViewController _groupDetailsHeaderViewController;
        [Import]
        private INetworkDataProvider _networkDataProvider;

        public GroupTableSelectionSynchronizer(IEventAggregator eventAggregator) {
            _eventAggregator = eventAggregator;
        }

        public virtual void StartSynching() {
            EstablishTableViewForStaticMode();
            // This calls _currentGroupTableViewController, which was chosen just above.
            SetupViewsForSelectedGroupType(_selectedGroupTypeSynchronizer.ItsSelectedGroupType);
            // Subscriptions come after the initial layout, so the handlers react only to later
            // changes.
            ApplyEvents();
        }

        private void EstablishTableViewForStaticMode() {
            // A controller already assigned through this protected field is kept; the imported
            // table controller is used only when none is set.
            if (_currentGroupTableViewController == null) {
                _currentGroupTableViewController = _groupTableViewController;
            }
        }

        private void ApplyEvents() {
            _eventAggregator
                .GetEvent<SelectedDataGroupChangedEvent>()
                .Subscribe(GroupSelectedEventHandler);
            _eventAggregator
                .GetEvent<GroupTypeSelectedEvent>()
                .Subscribe(NetworkGroupTypeSelectedEventHandler);
            _groupDetailsHeaderViewController.DetailsCloseClickedEvent += DetailsCloseClickedEventHandler;
        }

        /// <summary>
        /// The provider announces a selection with its group; the pane shows the provider's view
        /// model of it (null when the selection was cleared).
        /// </summary>
        private void GroupSelectedEventHandler(SelectedDataGroupChangedEventHandlerArgs args) {
            GroupSelectedEventHandler(_networkDataProvider.ItsSelectedGroupViewModel);
        }

        /// <summary>
        /// Only Accesspoint and Essid groups open details; other types ignore selections. Example:
        /// details closed and a group selected compare true with false, so DoShowDetails(true)
        /// runs; picking another group while open compares true with true, so only the header is
        /// refreshed.
        /// </summary>
        private void GroupSelectedEventHandler(SelectedNetworkDataGroupViewModel item) {
            if (_selectedGroupType != GroupType.Accesspoint && _selectedGroupType != GroupType.Essid) {
                return;
            }

            bool selectionShouldDisplayDetails = item != null;
            if (selectionShouldDisplayDetails == _detailsOpenFlag) {
                UpdateHeaderForGroupType(_selectedGroupType);
                return;
            }

            DoShowDetails(selectionShouldDisplayDetails);
        }

        protected void DoShowDetails(Boolean doShow) {
            _detailsOpenFlag = doShow;
            UpdateHeaderForGroupType(_selectedGroupType);

            // OnBeforeDetailsShow sets Detail or Default display mode from the new flag, and
            // OnAfterDetailsShow resets the display mode only after a close.
            OnBeforeDetailsShow();
            if (doShow) {
                ShowDetailsViewForGroupType(_selectedGroupType);
            } else {
                _mainWindowController.HideDetailsView();
                _currentGroupTableViewController.ClearSelection();
            }
            OnAfterDetailsShow();

            // Published on every call, even when visibility did not change, such as Close while
            // the pane is already closed.
            _eventAggregator
                .GetEvent<DetailsVisibilityChangedEvent>()
                .Publish(doShow);
        }

        /// <summary>
        /// Handler for type of group that will be displayed.
        /// </summary>
        /// <param name="info">Info about the event.</param>
        protected virtual void NetworkGroupTypeSelectedEventHandler(GroupTypeSelectionInfo info) {
            // A type change runs the full setup again, so details open or close by
            // CanShowDetailsForGroupType rather than by the previous state.
            SetupViewsForSelectedGroupType(info.ItsGroupType);
        }

        protected virtual void OnBeforeDetailsShow() {
            _currentGroupTableViewController.HandleDisplayMode(_detailsOpenFlag ? GroupTableDisplayMode.Detail : GroupTableDisplayMode.Default);
        }

        protected virtual void OnAfterDetailsShow()
        {
            if (_detailsOpenFlag)
                return;
            
            _currentGroupTableViewController.ResetDisplayMode();
        }

        protected virtual void SetupViewsForSelectedGroupType(GroupType groupType) {
            // The type is stored first because DoShowDetails and the header update read
            // _selectedGroupType.
            _selectedGroupType = groupType;
            _currentGroupTableViewController.UpdateTableForGroupType(groupType);

            bool visible = CanShowDetailsForGroupType(groupType);
            DoShowDetails(visible);
        }

        /// <summary>
        /// Determine if details can be show for the type of group that will be selected.
        /// </summary>
        /// <param name="groupType">Type of group to be selected.</param>
        /// <returns>Whether or not details can be shown.</returns>
        protected virtual bool CanShowDetailsForGroupType(GroupType groupType) {
            // For Essid the radio members table is consulted, for every other type the ESSID
            // members table; details may open only when that table has a selected member.
            var currentlySelectedMember = groupType == GroupType.Essid
                ? _radioMembersMemberTableViewController.GetSelectedMember()
                : _essidMembersMemberTableViewController.GetSelectedMember();
            
            return currentlySelectedMember != null;
        }

        /// <summary>
        /// Shows the 'members' details view for the selected group type.
        /// </summary>
        /// <param name="groupType">Group type to be displayed.</param>
        protected virtual void ShowDetailsViewForGroupType(GroupType groupType) {
            // Types other than Accesspoint and Essid show no details view here, but the header is
            // still refreshed.
            switch (groupType) {
                case GroupType.Accesspoint:
                    _mainWindowController.ShowRadioDetailsView();
                    break;

                case GroupType.Essid:
                    _mainWindowController.ShowEssidDetailsView();
                    break;
            }

            UpdateHeaderForGroupType(groupType);
        }

        /// <summary>
        /// The header's close button takes the same path as Close, which also clears the table
        /// selection.
        /// </summary>
        protected void DetailsCloseClickedEventHandler(object sender, EventArgs e) {
            DoShowDetails(false);
        }

        public void Dispose() {
            _groupDetailsHeaderViewController.DetailsCloseClickedEvent -= DetailsCloseClickedEventHandler;
        }

        /// <summary>
        /// Update the header text for the appropriate selected group type.
        /// </summary>
        /// <param name="groupType">
        /// Group type to update.
        /// </param>
        protected virtual void UpdateHeaderForGroupType(GroupType groupType) {
            // The text comes from the provider's selected group's masked identifier; with no
            // selected group the header keeps its previous text.
            SelectedNetworkDataGroupViewModel vModel = _networkDataProvider.ItsSelectedGroupViewModel;
            if (vModel != null) {
                _groupDetailsHeaderViewController.SetHeader(vModel.ItsUnderlyingNetworkDataGroup.ItsMaskedIdentifier);
            }
        }

        /// <summary>
        /// These public entry points run the full DoShowDetails path, so each also publishes
        /// DetailsVisibilityChangedEvent.
        /// </summary>
        public void Close() {
            DoShowDetails(false);
        }

        public void Open(NetworkChannel networkChannel) {
            DoShowDetails(true);
        }

        public void Open(INetworkDataGroup networkDataGroup) {
            DoShowDetails(true);
        }
    }
}
