/*
 * Supplies rows and cell views for the network-group table and keeps them in step with published
 * group data, the chosen group type and the selected row. Group batches arrive on the UI thread
 * and are copied, sorted by the current sort column, matched to the previously selected group by
 * identifier and coloured, all under a static lock. The same lock also guards row counting, item
 * lookup and sort changes, and listeners are told outside it. Selection flows the other way: a
 * changed row index is sent to the network data provider as the selected group. A group-type
 * change clears the list and forwards the type to the provider.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using AppKit;
using CoreGraphics;
using CoreText;
using Foundation;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Mac.Helpers;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.NetworksPresenter.Mac.ViewModels
{
    [Export]
    public class GroupTableViewModel : BaseTableViewModel
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly IAccessPointStore _accessPointStore;
        private readonly NetworkDataProvider _networkDataProvider;
        private readonly SelectedGroupTypeSynchronizer _selectedGroupSynchronizer;
        private List<INetworkDataGroup> _networkGroups;
        private readonly GroupColorProvider _groupColorProvider;

        SubscriptionToken _subscriptionToken;

        /// <summary>
        /// Null until the user first picks a sort column; while it is null, each batch keeps the
        /// order in which it arrived.
        /// </summary>
        NSSortDescriptor _currentSortColumn;

        [ImportingConstructor]
        public GroupTableViewModel(IEventAggregator eventaggregator, IAccessPointStore apStore,
            NetworkDataProvider networkDataProvider, SelectedGroupTypeSynchronizer selectedGroupSynchronizer, GroupColorProvider groupColorProvider)
            : base(RowColorProvider.GroupTableRowColorProviderInstance)
        {
            _selectedGroupSynchronizer = selectedGroupSynchronizer;
            _accessPointStore = apStore;
            _networkDataProvider = networkDataProvider;

            _eventAggregator = eventaggregator;
            _groupColorProvider = groupColorProvider;
            initializeMembers();
            initializeCallbacks();
        }

        /// <summary>
        /// Static, so every instance shares one lock; it serializes replacing the group list with
        /// the table callbacks that read it, and also covers the access-point store reset on wake.
        /// </summary>
        readonly static object _lock = new object();

        void initializeMembers()
        {
            _networkGroups = new List<INetworkDataGroup>();
            // You need this because the group collection may already have groups.
            _networkDataProvider.ItsSelectedGroupType = _selectedGroupSynchronizer.ItsSelectedGroupType;
        }

        void initializeCallbacks()
        {
            // No thread option is given, so this handler runs on the publisher's thread, unlike
            // the data subscription below, which asks for the UI thread because it feeds the
            // table.
            _eventAggregator.GetEvent<GroupTypeSelectedEvent>().Subscribe(onGroupTypeSelected);
            _subscriptionToken = _eventAggregator.GetEvent<NetworkDataGroupAvailableEvent>().Subscribe(onDataSourceUpdate, ThreadOption.UIThread, keepSubscriberReferenceAlive: true);
            // After the machine wakes, the access-point store is reset under the same lock that
            // guards the group list.
            AppKit.NSWorkspace.Notifications.ObserveDidWake(OnDidWake);

        }

        void OnDidWake(object sender, NSNotificationEventArgs e)
        {
            lock (_lock)
            {
                this._accessPointStore.Reset();
            }
        }

        void onGroupTypeSelected(GroupTypeSelectionInfo groupTypeSelectionInfo)
        {
            lock (_lock)
            {
                // Row reads after this see no groups until the provider publishes a batch for the
                // new type.
                _networkGroups.Clear();
            }
            setGroupTypeOfGroupCollection();
        }

        void onDataSourceUpdate(NetworkDataGroupCollectionInfo networkDataGroupCollectionInfo)
        {
            // The pool drains native objects created while handling the batch when the using block
            // ends, before listeners are notified.
            using (var pool = new NSAutoreleasePool())
            {
                lock (_lock)
                {
                    // A copy is taken so that later changes by the publisher cannot change the
                    // rows while they are being shown.
                    _networkGroups = new List<INetworkDataGroup>(networkDataGroupCollectionInfo.ItsFilteredCollection);
                    SortNetworkGroups();
                    // Each batch brings new group objects: the selected group's row is the one of
                    // its identifier, and the selection follows that row's group.
                    var selectedGroup = _networkDataProvider.ItsSelectedGroupViewModel;
                    // For example, if the selected group's identifier ends up at position 3 after
                    // sorting, the index becomes 3 and the selection view model is pointed at that
                    // new group object. With no selection, or with the identifier absent from the
                    // batch, the index is -1 and the view model is left as it was.
                    ItsLastSelectedRowIndex = selectedGroup == null ? -1 : _networkGroups.FindIndex(g => g.ItsIdentifier == selectedGroup.ItsIdentifier);
                    if (ItsLastSelectedRowIndex >= 0)
                    {
                        selectedGroup.ItsUnderlyingNetworkDataGroup = _networkGroups[(int)ItsLastSelectedRowIndex];
                    }

                    foreach (var dataGroup in _networkGroups)
                    {
                        // Colours are assigned on every batch because each batch brings new group
                        // objects that have no colour yet.
                        dataGroup.ItsColor = _groupColorProvider.GetColorBrush(dataGroup);
                    }
                }
                // We want to run this outside the lock.
            }
            RaiseDataSourceUpdatedEvent();
        }

        /// <summary>
        /// Have to call this from here. To make sure it's already within a lock.
        /// </summary>
		void SortNetworkGroups()
        {
            if (_currentSortColumn == null || !_networkGroups.Any())
            {
                return;
            }

            // Multiplying a comparison by -1 reverses it. For descending order, a pair that
            // compares as 1 (left after right) becomes -1, so the left item goes first.
            var Order = _currentSortColumn.Ascending ? 1 : -1;

            switch (_currentSortColumn.Key)
            {
                case "RadioMacColumn":
                    // List.Sort is not stable, so groups with equal keys may change places from
                    // one batch to the next.
                    _networkGroups.Sort((i, j) => i.ItsMaskedIdentifier.CompareTo(j.ItsMaskedIdentifier) * Order);
                    break;
                case "ChannelColumn":
                    _networkGroups.Sort((i, j) => i.ItsChannelSortScore.CompareTo(j.ItsChannelSortScore) * Order);
                    break;
                case "SSIDsColumn":
                    _networkGroups.Sort((i, j) => i.ItsMembersSsids.CompareTo(j.ItsMembersSsids) * Order);
                    break;
                case "SignalColumn":
                    _networkGroups.Sort((i, j) => i.ItsSignal.CompareTo(j.ItsSignal) * Order);
                    break;
                case "BSSIDCountColumn":
                    _networkGroups.Sort((i, j) => i.ItsNumberOfMembers.CompareTo(j.ItsNumberOfMembers) * Order);
                    break;
                case "PHYTypeColumn":
                    _networkGroups.Sort((i, j) => i.ItsPhyTypesString.CompareTo(j.ItsPhyTypesString) * Order);
                    break;
                case "MinDataRateColumn":
                    _networkGroups.Sort((i, j) => i.ItsMinDataRate.CompareTo(j.ItsMinDataRate) * Order);
                    break;
                case "MaxDataRateColumn":
                    _networkGroups.Sort((i, j) => i.ItsMaxDataRate.CompareTo(j.ItsMaxDataRate) * Order);
                    break;
                case "ClientCountColumn":
                    // ItsClientCount is nullable; Nullable.Compare puts null before any value, so
                    // groups without a count come first when ascending and last when descending.
                    _networkGroups.Sort((i, j) => Nullable.Compare(i.ItsClientCount, j.ItsClientCount) * Order);
                    break;
                // Keys without a case, such as the swatch or security columns, leave the current
                // order unchanged.
                default:
                    break;
            }
        }

        void updateSelectedRowIndex(nint selectedIndex)
        {
            // An unchanged index returns early. A row already recorded, including one set from a
            // data batch, is therefore not pushed to the provider again.
            if (ItsLastSelectedRowIndex == selectedIndex)
            {
                return;
            }

            ItsLastSelectedRowIndex = selectedIndex;

            // ItemAt returns null for -1 or any out-of-range index, so clearing the table
            // selection passes null to SetSelectedGroup.
            _networkDataProvider.SetSelectedGroup(ItemAt(selectedIndex));
        }

        public override nint GetRowCount(NSTableView tableView)
        {

            lock (_lock)
            {
                return (nint)_networkGroups.Count;
            }

        }

        protected override void Dispose(bool disposing)
        {
            // Unsubscribes the data subscription with the token stored in initializeCallbacks
            // before the base class disposes.
            _eventAggregator.GetEvent<NetworkDataGroupAvailableEvent>().Unsubscribe(_subscriptionToken);
            base.Dispose(disposing);
        }

        public override void SelectionDidChange(NSNotification notification)
        {
            // While the deferrer's flag is set, selection changes are dropped here and never reach
            // updateSelectedRowIndex.
            if (_selectionDeferrer != null
                && _selectionDeferrer.ItsDeferFlag)
            {
                return;
            }
            var tableView = notification.Object as NSTableView;
            if (tableView == null)
            {
                return;
            }
            updateSelectedRowIndex(tableView.SelectedRow);
        }

        INetworkDataGroup ItemAt(nint index)
        {
            lock (_lock)
            {
                // The table may ask for a row that a newer, shorter batch has already removed;
                // such indexes give null instead of throwing.
                if (index < 0 || index >= _networkGroups.Count)
                {
                    return null;
                }
                if (index < _networkGroups.Count)
                {
                    return _networkGroups[(int)index];
                }
            }
            return null;
        }

        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            // A row with no group still gets a plain cell from MakeView, so the table receives a
            // view for every row it asks about.
            var dataGroup = ItemAt(row);
            var identifier = tableColumn.Identifier;
            var cellView = tableView.MakeView(identifier, this) as NSTableCellView;

            if (dataGroup == null)
            {
                return cellView;
            }

            if (cellView != null)
            {
                cellView.WantsLayer = true;
            }
            // Identifiers are matched against the table's column identifiers; unmatched ones
            // return the cell as MakeView produced it.
            switch (identifier)
            {
                case "SwatchColumn":
                    cellView.TextField.StringValue = string.Empty;
                    cellView.TextField.BackgroundColor = dataGroup.ItsColor.ToNSColor();
                    break;
                case "RadioMacColumn":
                    cellView.TextField.StringValue = dataGroup.ItsMaskedIdentifier;
                    cellView.ImageView.Hidden = !dataGroup.ItsMemberConnectedFlag;
                    break;
                case "SSIDsColumn":
                    cellView.TextField.StringValue = dataGroup.ItsMembersSsids ?? string.Empty;
                    // Radio groups never show the connected icon in the SSID column; other groups
                    // show it only when one of their members is connected.
                    cellView.ImageView.Hidden = dataGroup is RadioGroup || !dataGroup.ItsMemberConnectedFlag;
                    break;
                case "ChannelColumn":
                    cellView.TextField.StringValue = dataGroup.ItsChannelString ?? string.Empty;
                    break;
                case "SignalColumn":
                    // N0 shows the signal with group separators and no decimal places, and the
                    // colour is derived from the same value.
                    cellView.TextField.StringValue = string.Format("{0:N0}", dataGroup.ItsSignal);
                    cellView.TextField.TextColor = MacssiderColorFactory.SignalStrengthToNsColor(dataGroup.ItsSignal);
                    break;
                case "BSSIDCountColumn":
                    cellView.TextField.StringValue = dataGroup.ItsNumberOfMembers.ToString();
                    break;
                case "PHYTypeColumn":
                    cellView.TextField.StringValue = dataGroup.ItsPhyTypesString ?? string.Empty;
                    break;
                case "SecurityTypesColumn":
                    // Security types are joined with commas, for example two entries give "A, B".
                    // The same text is also set as the tooltip so that a long list can still be
                    // read in full.
                    var securityTypesString = string.Join(", ", dataGroup.ItsSecurityList);
                    cellView.TextField.StringValue = securityTypesString;
                    cellView.TextField.ToolTip = securityTypesString;
                    break;
                case "MinDataRateColumn":
                    cellView.TextField.StringValue = dataGroup.ItsMinDataRate.ToString();
                    break;
                case "MaxDataRateColumn":
                    cellView.TextField.StringValue = dataGroup.ItsMaxDataRate.ToString();
                    break;
                case "ClientCountColumn":
                    cellView.TextField.StringValue = dataGroup.ItsClientCount.ToString();
                    break;
                default:
                    break;
            }

            return cellView;
        }

        public override bool ShouldReorder(NSTableView tableView, nint columnIndex, nint newColumnIndex)
        {
            // do not reorder the first two columns - Menu Button and Color Swatch
            if (columnIndex <= 1 && columnIndex >= 0) { return false; }
            // Columns 0 and 1 are fixed both as a source and as a target. For example, moving
            // column 4 to position 1 is refused, while moving it to position 2 is allowed.
            if (newColumnIndex <= 1 && newColumnIndex >= 0) { return false; }
            return true;
        }


		internal void ForceRefresh()
        {
            // Reapplies the current group type to the provider first, then selects the group that
            // contains the selected access point.
            setGroupTypeOfGroupCollection();
            var selectedGroup = _networkDataProvider.GetGroupForSelectedAccessPoint();
            _networkDataProvider.SetSelectedGroup(selectedGroup);
        }

        void setGroupTypeOfGroupCollection()
        {
            _networkDataProvider.ItsSelectedGroupType = _selectedGroupSynchronizer.ItsSelectedGroupType;
        }

        public override void SortDescriptorsChanged(NSTableView tableView, NSSortDescriptor[] oldDescriptors)
        {
            lock (_lock)
            {
                // Only the first sort descriptor is used. Sorting and reloading happen under the
                // lock so that a batch arriving meanwhile cannot replace the list during the sort.
                // Monitor locks are re-entrant, so data-source calls made during ReloadData on
                // this same thread do not block on it.
                _currentSortColumn = tableView.SortDescriptors.First();
                this.SortNetworkGroups();
                tableView.ReloadData();
            }
        }
    }
}
