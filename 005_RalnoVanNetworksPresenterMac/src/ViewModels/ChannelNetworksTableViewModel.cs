/*
 * Backs the table of access points heard on one selected channel. A channel-selection event stores
 * the channel and rebuilds the rows; each raw-data-processed event, delivered on the UI thread,
 * rebuilds them again for that channel. A rebuild copies the store's co-channel list, re-applies
 * the current column sort, moves the remembered selection to the selected access point's new
 * position and then raises the data-source update. Cells are filled per column identifier, and the
 * SSID and radio cells carry link buttons that drill down into grouped network data. `_networks`
 * and the sort are guarded by `_lock`.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using AppKit;
using Foundation;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Mac.Interfaces;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Services;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.NetworksPresenter.Mac.Views;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.Inssider.Office.Events;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.NetworksPresenter.Mac.ViewModels
{
    [Export]
    public class ChannelNetworksTableViewModel : BaseTableViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Stays null until the first channel-selection event arrives, and until then refreshes do
        /// nothing.
        /// </summary>
        private NetworkChannel _selectedChannel;
        private IAccessPointStore _apStore;
        /// <summary>
        /// Guards `_networks` and its sorting. Table callbacks and event handlers all read the list
        /// through this lock.
        /// </summary>
        private object _lock;
        /// <summary>
        /// Holds the first of the table's sort descriptors and stays null until a header is
        /// clicked, so no sorting happens before that.
        /// </summary>
        internal NSSortDescriptor _sortDescriptor;
        /// <summary>
        /// Replaced with a new list on each refresh rather than edited in place.
        /// </summary>
        internal List<IAccessPoint> _networks;
        private SubscriptionToken _rawDataToken;
        /// <summary>
        /// Resolved on first use, which is the first drill-down click.
        /// </summary>
        [Import]
        private Lazy<DrillDownHelper> _drillDownHelper;

        [ImportingConstructor]
        public ChannelNetworksTableViewModel(
            IEventAggregator eventAggregator, 
            IAccessPointStore apStore) 
            : this(eventAggregator, apStore, RowColorProvider.GroupTableRowColorProviderInstance)
        {
        }
        
        /// <summary>
        /// Subscribes during construction, so events can reach this instance as soon as it exists.
        /// </summary>
        public ChannelNetworksTableViewModel(
            IEventAggregator eventAggregator, 
            IAccessPointStore apStore, 
            IRowColorProvider rowColorProvider) 
            : base(rowColorProvider)
        {
            _eventAggregator = eventAggregator;
            _apStore = apStore;
            // Must run before subscribing, because both handlers use `_lock` and `_networks`.
            initializeCollections();
            subscribeToEvents();
        }

        private void initializeCollections()
        {
            _lock = new object();
            _networks = new List<IAccessPoint>();
        }

        private void subscribeToEvents()
        {
            _eventAggregator.GetEvent<NetworkChannelSelectedEvent>().Subscribe(OnNetworkChannelSelected);
            // Only this token is kept, and it is the subscription that Dispose removes.
            _rawDataToken = _eventAggregator.GetEvent<RawNetworkDataProcessedEvent>().Subscribe(OnRawNetworkDataProcessed, ThreadOption.UIThread, true);
        }
        
        private void OnRawNetworkDataProcessed(EventArgs args)
        {
            UpdateNetworks();
        }

        private void OnNetworkChannelSelected(NetworkChannel channel)
        {
            _selectedChannel = channel;
            UpdateNetworks();
        }

        private void UpdateNetworks()
        {
            // Without a selected channel there is nothing to query, so raw-data updates are
            // ignored.
            if (_selectedChannel == null)
                return;
            
            using (new NSAutoreleasePool())
            {
                lock (_lock)
                {
                    // The selected access point is captured before the list is replaced, because
                    // the row index only has meaning in the old ordering.
                    var selectedNetwork = GetNetworkAtRow(ItsLastSelectedRowIndex);
                    // Copying into a new list lets the sort below reorder rows without touching
                    // the collection the store returned.
                    _networks = new List<IAccessPoint>(_apStore.GetCoChannelNetworkDataListForChannel(_selectedChannel.ItsChannelNumber));
                    SortNetworks();
                    // Re-finds the access point in the new order, e.g. selected row 2 whose access
                    // point sorts to row 0 becomes 0. A network that is gone, or no prior
                    // selection (null), gives -1.
                    ItsLastSelectedRowIndex = _networks.IndexOf(selectedNetwork);
                }
            }
            
            // Raised outside the lock, after the list is fully rebuilt and sorted.
            RaiseDataSourceUpdatedEvent();
        }

        public override nint GetRowCount(NSTableView tableView)
        {
            lock (_lock)
            {
                return _networks.Count;
            }
        }

        private IAccessPoint GetNetworkAtRow(nint row)
        {
            lock (_lock)
            {
                // Out-of-range rows, including -1 for "no selection", yield null instead of
                // throwing.
                if (row < 0 || row >= _networks.Count)
                    return null;
                if (row < _networks.Count)
                    return _networks[(int) row];
            }
            return null;
        }

        public override void SelectionDidChange(NSNotification notification)
        {
            // While the base class's deferrer flag is set, table selection changes are not
            // recorded.
            if (_selectionDeferrer != null && _selectionDeferrer.ItsDeferFlag)
                return;
            
            var tableView = notification.Object as NSTableView;
            if (tableView == null)
                return;
            
            SetSelectedRow(tableView.SelectedRow);
        }

        /// <summary>
        /// Only records the index. Unlike the channel table, nothing is published on selection.
        /// </summary>
        internal void SetSelectedRow(nint row)
        {
            if (ItsLastSelectedRowIndex == row)
                return;
            
            ItsLastSelectedRowIndex = row;
        }

        /// <summary>
        /// Columns in this table cannot be dragged to new positions.
        /// </summary>
        public override bool ShouldReorder(NSTableView tableView, nint columnIndex, nint newColumnIndex)
        {
            return false;
        }

        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            var accessPoint = GetNetworkAtRow(row);
            var identifier = tableColumn.Identifier;
            // Views are made by column identifier, so a cell may be a reused one that still holds
            // an earlier row's content.
            var cellView = tableView.MakeView(identifier, this) as NSTableCellView;
            if (accessPoint == null) {
                // Rows with no access point get the cell back unfilled.
                return cellView;
            }
            if (cellView != null) {
                cellView.WantsLayer = true;
            }
            var textField = cellView.TextField;
            var drillInCell = cellView as DrillInTableCellView;
            
            // One fill action is chosen per column and then run once, so unknown columns share the
            // same code path.
            Action updateCell;

            switch (identifier)
            {
                case "SsidColumn":
                    updateCell = () =>
                    {
                        textField.StringValue = accessPoint.ItsSsid;
                        drillInCell.ItsLinkBtn.Hidden = false;
                        if (drillInCell.ItsLinkBtn.Action == null)
                        {
                            drillInCell.ItsLinkBtn.Activated += delegate {
                                // The row is looked up when the button is clicked, not captured
                                // now, so a reused cell drills into the row it currently shows.
                                DrillDownFromSsid(tableView.RowForView(drillInCell.ItsLinkBtn as NSButton));
                            };
                        }
                    };
                    break;
                case "RadioColumn":
                    updateCell = () =>
                    {
                        var alias = accessPoint.ItsAlias;
                        // Falls back to the BSSID text when the alias is blank, the same rule the
                        // radio-column sort uses.
                        textField.StringValue = string.IsNullOrWhiteSpace(alias) ? accessPoint.ItsBssid.ItsStringValue : alias;
                        drillInCell.ItsLinkBtn.Hidden = false;
                        if (drillInCell.ItsLinkBtn.Action == null)
                        {
                            drillInCell.ItsLinkBtn.Activated += delegate {
                                DrillDownFromRadio(tableView.RowForView(drillInCell.ItsLinkBtn as NSButton));
                            };
                        }
                    };
                    break;
                case "SignalColumn":
                    // "N0" shows the last RSSI reading with no decimals, e.g. -67.
                    updateCell = () => textField.StringValue = accessPoint.ItsRssiData.ItsLastReadRssi.ToString("N0");
                    break;
                case "PhyTypeColumn":
                    updateCell = () => textField.StringValue = accessPoint.ItsPhyTypesString;
                    break;
                case "MinColumn":
                    // "N1" shows one decimal, e.g. a rate of 54 shows as 54.0 with
                    // culture-specific separators.
                    updateCell = () => textField.StringValue = accessPoint.ItsPhyTypeSettings.ItsMinRate.ToString("N1");
                    break;
                case "MaxColumn":
                    updateCell = () => textField.StringValue = accessPoint.ItsPhyTypeSettings.ItsMaxRate.ToString("N1");
                    break;
                default:
                    updateCell = () => { }; // null object pattern
                    break;
            }
            
            updateCell.Invoke();

            return cellView;
        }

        public override void SortDescriptorsChanged(NSTableView tableView, NSSortDescriptor[] oldDescriptors)
        {
            lock (_lock)
            {
                // Only the first descriptor is applied. The sort and the reload both happen under
                // the lock, so the table never reads a half-sorted list.
                _sortDescriptor = tableView.SortDescriptors.First();
                SortNetworks();
                tableView.ReloadData();
            }
        }

        private void DrillDownFromSsid(nint row)
        {
            lock (_lock)
            {
                // `RowForView` gives -1 for a view that is not in the table, so out-of-range rows
                // are ignored.
                if (row < 0 || row >= _networks.Count)
                    return;
                
                var accessPoint = _networks[(int)row];
                // Drilling from the SSID groups by PHY type, while drilling from the radio column
                // groups by BSSID.
                _drillDownHelper.Value.DrillDownToNetworkDataGroup(accessPoint, GroupType.GroupByPhyType);
           }
        }
        
        private void DrillDownFromRadio(nint row)
        {
            lock (_lock)
            {
                if (row < 0 || row >= _networks.Count)
                    return;
                
                var accessPoint = _networks[(int)row];
                _drillDownHelper.Value.DrillDownToNetworkDataGroup(accessPoint, GroupType.GroupByBssid);
            }
        }

        private void SortNetworks()
        {
            // `lock` is re-entrant, so this is safe when called from `UpdateNetworks` or
            // `SortDescriptorsChanged` while the lock is already held.
            lock (_lock)
            {
                if (_sortDescriptor == null || !_networks.Any())
                    return; // Sorting not configured yet, don't need to do anything

                // Multiplying each comparison by -1 reverses it. Compare("a","b") is negative,
                // which becomes positive when descending, so "b" comes first.
                var direction = _sortDescriptor.Ascending ? 1 : -1; // -1 for descending

                switch (_sortDescriptor.Key)
                {
                    case "SsidColumn":
                        // Ordinal comparison orders by character code, so uppercase SSIDs sort
                        // before lowercase ones. `List.Sort` is unstable, so equal keys may swap
                        // places between refreshes.
                        _networks.Sort((first, second) => string.Compare(first.ItsSsid, second.ItsSsid, StringComparison.Ordinal) * direction);
                        break;
                    case "RadioColumn":
                        _networks.Sort((first, second) =>
                        {
                            var firstName = string.IsNullOrWhiteSpace(first.ItsAlias) ? first.ItsBssid.ItsStringValue : first.ItsAlias; // If the alias is empty, use BSSID instead
                            var secondName = string.IsNullOrWhiteSpace(second.ItsAlias) ? second.ItsBssid.ItsStringValue : second.ItsAlias; // If the alias is empty, use BSSID instead
                            return string.Compare(firstName, secondName, StringComparison.Ordinal) * direction;
                        });
                        break;
                    case "SignalColumn":
                        // Compares the numeric RSSI, so ascending puts -80 before -40.
                        _networks.Sort((first, second) => first.ItsRssiData.ItsLastReadRssi.CompareTo(second.ItsRssiData.ItsLastReadRssi) * direction);
                        break;
                    case "PhyTypeColumn":
                        _networks.Sort((first, second) => string.Compare(first.ItsPhyTypesString, second.ItsPhyTypesString, StringComparison.Ordinal) * direction);
                        break;
                    case "MinColumn":
                        _networks.Sort((first, second) => first.ItsPhyTypeSettings.ItsMinRate.CompareTo(second.ItsPhyTypeSettings.ItsMinRate) * direction);
                        break;
                    case "MaxColumn":
                        _networks.Sort((first, second) => first.ItsPhyTypeSettings.ItsMaxRate.CompareTo(second.ItsPhyTypeSettings.ItsMaxRate) * direction);
                        break;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Only the raw-data subscription is removed, and only when disposing is true.
                _eventAggregator.GetEvent<RawNetworkDataProcessedEvent>().Unsubscribe(_rawDataToken);
            }
            base.Dispose(disposing);
        }
    }
}
