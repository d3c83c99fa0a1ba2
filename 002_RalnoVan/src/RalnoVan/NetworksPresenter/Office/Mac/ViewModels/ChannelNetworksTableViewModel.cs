/*
 * Supplies rows for a table of the access points that share the channel announced by
 * NetworkChannelSelectedEvent. UpdateTableData rebuilds the list from the access point store when
 * a channel is selected and when access points are added or removed. It then re-applies the
 * current sort, keeps the selected access point selected by identity and raises the data source
 * event. Table callbacks, sorting and drill-down all read the list under one lock. SSID and radio
 * cells carry link buttons that drill into the row's SSID or MAC address group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using AppKit;
using Foundation;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Office.Events;
using RalnoVan.Inssider.Office.Services;
using RalnoVan.Inssider.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Mac.Interfaces;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.NetworksPresenter.Mac.ViewModels;
using RalnoVan.NetworksPresenter.Mac.Views;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Events;

namespace RalnoVan.NetworksPresenter.Office.Mac.ViewModels
{
    [System.ComponentModel.Composition.Export]
    public class ChannelNetworksTableViewModel : BaseTableViewModel
    {
        #region Private fields

        private readonly IEventAggregator _eventAggregator;
        private NetworkChannel _selectedNetworkChannel;
        private readonly IAccessPointStore _accessPointStore;
        /// <summary>
        /// Guards _accessPointList and its sorting; row counts, cell lookups, sorting, rebuilds and
        /// drill-downs all take it.
        /// </summary>
        private object _accessPointList_DataListChangedLock = new object();
        /// <summary>
        /// Stays null until the user picks a sort column; until then the list keeps the store's
        /// order.
        /// </summary>
        internal NSSortDescriptor _accessPointListSortDescriptor;
        internal List<IAccessPoint> _accessPointList;
        private SubscriptionToken _newAccessPointsToken;
        private SubscriptionToken _oldAccessPointsRemovedEvent;
        /// <summary>
        /// Imported after construction and only resolved at the first drill-down.
        /// </summary>
        [Import]
        private Lazy<DrillDownHelper> _drillDownHelper;

        #endregion

        #region Constructors

        [ImportingConstructor]
        public ChannelNetworksTableViewModel(IEventAggregator eventAggregator, IAccessPointStore apStore)
            : this(eventAggregator, apStore, RowColorProvider.GroupTableRowColorProviderInstance)
        {
        }

        public ChannelNetworksTableViewModel(IEventAggregator eventAggregator, IAccessPointStore apStore, IRowColorProvider rowColorProvider)
            : base(rowColorProvider)
        {
            _eventAggregator = eventAggregator;
            _accessPointStore = apStore;

            // Initialize runs before SubscribeToEvents so the list and lock exist when a handler
            // first fires.
            Initialize();
            SubscribeToEvents();
        }

        #endregion

        #region Init

        private void Initialize()
        {
            _accessPointList_DataListChangedLock = new object();
            _accessPointList = new List<IAccessPoint>();
        }

        private void SubscribeToEvents()
        {
            _eventAggregator.GetEvent<NetworkChannelSelectedEvent>().Subscribe(NetworkChannelSelected);
            // Both access point events are handled on the publishing thread, so UpdateTableData
            // can run off the main thread and depends on the lock.
            _newAccessPointsToken = _eventAggregator.GetEvent<NewAccessPointsAvailableEvent>().Subscribe(NewAccessPointsAvailable, ThreadOption.PublisherThread, true);
            _oldAccessPointsRemovedEvent = _eventAggregator.GetEvent<OldAccessPointsRemovedEvent>().Subscribe(OldAccessPointsRemovedEvent, ThreadOption.PublisherThread, true);
        }

        #endregion

        #region Event Handlers

        private void NetworkChannelSelected(NetworkChannel networkChannel)
        {
            _selectedNetworkChannel = networkChannel;
            UpdateTableData();
        }

        private void NewAccessPointsAvailable(List<IAccessPoint> accessPointDataList)
        {
            UpdateTableData();
        }

        private void OldAccessPointsRemovedEvent(List<IAccessPoint> accessPointDataList)
        {
            UpdateTableData();
        }

        #endregion

        #region Data Source

        private void UpdateTableData()
        {
            // Until a channel has been selected, store changes leave the list untouched.
            if (_selectedNetworkChannel == null)
            {
                return;
            }

            // The pool releases native objects made during the rebuild, which may run on a
            // publisher thread.
            using (new NSAutoreleasePool())
            {
                lock (_accessPointList_DataListChangedLock)
                {
                    // The selected access point is captured before a new list replaces the old
                    // one, so its row can be found again after sorting.
                    IAccessPoint selectedAp = GetItemAt(ItsLastSelectedRowIndex);

                    _accessPointList = new List<IAccessPoint>(_accessPointStore.GetCoChannelNetworkDataListForChannel(_selectedNetworkChannel.ItsChannelNumber));
                    SortAccessPoints();

                    // IndexOf follows the same access point to its new row. Example: the selection
                    // was row 3 and sorts to row 0, so the index becomes 0; it becomes -1 when the
                    // access point left the channel or nothing was selected.
                    ItsLastSelectedRowIndex = _accessPointList.IndexOf(selectedAp);
                }
            }

            // Raised after the lock is released, so listeners do not run while it is held.
            RaiseDataSourceUpdatedEvent();
        }

        public override nint GetRowCount(NSTableView tableView)
        {
            lock (_accessPointList_DataListChangedLock)
            {
                return _accessPointList.Count;
            }
        }

        private IAccessPoint GetItemAt(nint row)
        {
            lock (_accessPointList_DataListChangedLock)
            {
                // Out-of-range rows, including -1 for no selection, give null, which callers treat
                // as an empty row.
                if (row < 0 || row >= _accessPointList.Count)
                {
                    return null;
                }

                if (row < _accessPointList.Count)
                {
                    return _accessPointList[(int)row];
                }
            }

            return null;
        }

        #endregion

        #region Selection changed

        public override void SelectionDidChange(NSNotification notification)
        {
            // While the base class's deferrer flag is set, selection changes are ignored and the
            // stored index is left alone.
            if (_selectionDeferrer != null && _selectionDeferrer.ItsDeferFlag)
            {
                return;
            }

            var table = notification.Object as NSTableView;
            if (table == null)
            {
                return;
            }

            // SelectedRow is -1 when the selection is cleared, and that value is stored as is.
            OnTableRowSelected(table.SelectedRow);
        }

        internal void OnTableRowSelected(nint selectedRow)
        {
            // Only the index is recorded and nothing is raised; UpdateTableData uses it to keep
            // the selection across rebuilds.
            if (ItsLastSelectedRowIndex == selectedRow)
            {
                return;
            }
            ItsLastSelectedRowIndex = selectedRow;
        }

        #endregion

        #region Reorder

        public override bool ShouldReorder(NSTableView tableView, nint columnIndex, nint newColumnIndex)
        {
            // Returning false stops columns from being dragged to a new position.
            return false;
        }
        #endregion

        #region View Delegate

        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            IAccessPoint accessPoint = GetItemAt(row);
            string columnId = tableColumn.Identifier;
            // Cell views are reused per column identifier, so values from an earlier row are
            // overwritten here.
            var view = tableView.MakeView(columnId, this) as NSTableCellView;
            if (accessPoint == null)
            {
                // Rows with no access point get the view back unfilled.
                return view;
            }

            if (view != null)
            {
                view.WantsLayer = true;
            }

            NSTextField txtField = view.TextField;
            var drillInColumView = view as DrillInTableCellView;

            switch (columnId)
            {
                case "SsidColumn":
                    txtField.StringValue = accessPoint.ItsSsid;
                    drillInColumView.ItsLinkBtn.Hidden = false;
                    // Adding an Activated handler gives the button an Action, so a reused cell
                    // does not get a second handler.
                    if (drillInColumView.ItsLinkBtn.Action == null)
                    {
                        // The row is looked up from the button at click time, so a reused cell
                        // drills into the SSID group of the row it now shows.
                        drillInColumView.ItsLinkBtn.Activated += (sender, e) => { DrillDownOnRow(tableView.RowForView(sender as NSButton)); };
                    }
                    break;
                case "RadioColumn":
                    string alias = accessPoint.ItsAlias;
                    // The alias is shown when set, otherwise the BSSID text, the same key
                    // RadioColumn sorting uses.
                    txtField.StringValue = string.IsNullOrWhiteSpace(alias) ? accessPoint.ItsBssid.ItsStringValue : alias;
                    drillInColumView.ItsLinkBtn.Hidden = false;
                    if (drillInColumView.ItsLinkBtn.Action == null)
                    {
                        // Drills into the MAC address group of the row the button belongs to when
                        // clicked.
                        drillInColumView.ItsLinkBtn.Activated += (sender, e) => { DrillDownToDeviceGroupAt(tableView.RowForView(sender as NSButton)); };
                    }
                    break;
                case "SignalColumn":
                    // N0 rounds to a whole number with group separators, e.g. -67.4 shows as -67;
                    // the rate columns use N1, so 54 shows as 54.0.
                    txtField.StringValue = String.Format("{0:N0}", accessPoint.ItsRssiData.ItsLastReadRssi);
                    break;
                case "PhyTypeColumn":
                    txtField.StringValue = accessPoint.ItsPhyTypesString;
                    break;
                case "MinColumn":
                    txtField.StringValue = String.Format("{0:N1}", accessPoint.ItsPhyTypeSettings.ItsMinRate);
                    break;
                case "MaxColumn":
                    txtField.StringValue = String.Format("{0:N1}", accessPoint.ItsPhyTypeSettings.ItsMaxRate);
                    break;
            }
            return view;
        }

        #endregion

        #region Sorting

        public override void SortDescriptorsChanged(NSTableView tableView, NSSortDescriptor[] oldDescriptors)
        {
            lock (_accessPointList_DataListChangedLock)
            {
                // Only the first sort descriptor is used; secondary sort columns have no effect.
                _accessPointListSortDescriptor = tableView.SortDescriptors.First();

                SortAccessPoints();

                // Reloading while the lock is held means no other thread can replace or re-sort
                // the list during the reload.
                tableView.ReloadData();
            }
        }

        #endregion

        #region Drill Down

        private void DrillDownToDeviceGroupAt(nint index)
        {
            lock (_accessPointList_DataListChangedLock)
            {
                // Rows outside the list, such as -1 from RowForView for a view no longer in the
                // table, are ignored.
                if (index < 0 || index >= _accessPointList.Count)
                {
                    return;
                }

                IAccessPoint accessPoint = _accessPointList[(int)index];
                // Groups by MAC address, whereas DrillDownOnRow groups by SSID.
                _drillDownHelper.Value.DrillDownToNetworkDataGroup(accessPoint, GroupType.MacAddress);
            }
        }

        private void DrillDownOnRow(nint index)
        {
            lock (_accessPointList_DataListChangedLock)
            {
                if (index < 0 || index >= _accessPointList.Count)
                {
                    return;
                }

                IAccessPoint accessPoint = _accessPointList[(int)index];
                _drillDownHelper.Value.DrillDownToNetworkDataGroup(accessPoint, GroupType.Ssid);
            }
        }

        #endregion

        #region Sort Table

        private void SortAccessPoints()
        {
            // The lock is re-entrant, so calls from UpdateTableData and SortDescriptorsChanged,
            // which already hold it, do not block.
            lock (_accessPointList_DataListChangedLock)
            {
                // Nothing is sorted without a chosen column or with an empty list.
                if (_accessPointListSortDescriptor == null || !_accessPointList.Any())
                {
                    return;
                }

                // Multiplying each comparison by -1 reverses it: descending, "a" against "b"
                // compares as 1 instead of -1, so "b" comes first.
                int directionMutiplier = _accessPointListSortDescriptor.Ascending ? 1 : -1;
                // The key is matched to column identifiers; any other key leaves the order as it
                // is.
                string sortColumnId = _accessPointListSortDescriptor.Key;

                switch (sortColumnId)
                {
                    // Ordinal comparison orders by character code, so upper-case letters sort
                    // before lower-case ones.
                    case "SsidColumn":
                        _accessPointList.Sort((l, r) => String.Compare(l.ItsSsid, r.ItsSsid, StringComparison.Ordinal) * directionMutiplier);
                        break;
                    case "RadioColumn":
                        _accessPointList.Sort((l, r) =>
                        {
                            string lAlias = String.IsNullOrWhiteSpace(l.ItsAlias) ? l.ItsBssid.ItsStringValue : l.ItsAlias;
                            string rAlias = String.IsNullOrWhiteSpace(r.ItsAlias) ? r.ItsBssid.ItsStringValue : r.ItsAlias;
                            return String.Compare(lAlias, rAlias, StringComparison.Ordinal) * directionMutiplier;
                        });
                        break;
                    case "SignalColumn":
                        _accessPointList.Sort((l, r) => l.ItsRssiData.ItsLastReadRssi.CompareTo(r.ItsRssiData.ItsLastReadRssi) * directionMutiplier);
                        break;
                    case "PhyTypeColumn":
                        _accessPointList.Sort((l, r) => String.Compare(l.ItsPhyTypesString, r.ItsPhyTypesString, StringComparison.Ordinal) * directionMutiplier);
                        break;
                    case "MinColumn":
                        _accessPointList.Sort((l, r) => l.ItsPhyTypeSettings.ItsMinRate.CompareTo(r.ItsPhyTypeSettings.ItsMinRate) * directionMutiplier);
                        break;
                    case "MaxColumn":
                        _accessPointList.Sort((l, r) => l.ItsPhyTypeSettings.ItsMaxRate.CompareTo(r.ItsPhyTypeSettings.ItsMaxRate) * directionMutiplier);
                        break;
                }
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removes the two token-based access point subscriptions before the base disposes.
                _eventAggregator.GetEvent<NewAccessPointsAvailableEvent>().Unsubscribe(_newAccessPointsToken);
                _eventAggregator.GetEvent<OldAccessPointsRemovedEvent>().Unsubscribe(_oldAccessPointsRemovedEvent);
            }
            base.Dispose(disposing);
        }
    }
}
