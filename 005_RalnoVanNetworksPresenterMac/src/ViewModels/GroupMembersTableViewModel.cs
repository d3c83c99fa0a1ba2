/*
 * Feeds an AppKit table with the members of the currently selected network group. It keeps a
 * locked list of access points that is refilled, sorted and re-indexed each time a group-data
 * event arrives. That event is subscribed when the details tab reports it is visible, and the
 * subscription is dropped when the tab is hidden or the object is disposed. Cells are bound by
 * column identifier, and rows are ordered by the table's first sort descriptor. A row the user
 * picks is passed back to the network data provider as the selected group member.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using AppKit;
using Foundation;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Mac.Helpers;
using RalnoVan.Inssider.Services;
using RalnoVan.NetworksPresenter.Mac.Events;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.WiFi.Converters;
using RalnoVan.WiFi.Events;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;

namespace RalnoVan.NetworksPresenter.Mac.ViewModels
{
    public class GroupMembersTableViewModel : BaseTableViewModel
    {
        /// <summary>
        /// Guards _accessPoints, because the table reads the list through GetRowCount and
        /// GetAccessPointForRow while event handlers and sort changes rewrite it.
        /// </summary>
        protected object _apLock;

        private readonly IEventAggregator ItsEventAggregator;
        private readonly NetworkDataProvider ItsNetworkDataProvider;

        protected List<IAccessPoint> _accessPoints;
        /// <summary>
        /// Token from the most recent subscription to group-data events, used by both the hide
        /// branch and Dispose to unsubscribe.
        /// </summary>
        private SubscriptionToken ItsGroupMembersSubscriptionToken;
        private readonly AccessPointColorProvider ItsAccessPointColorProvider;

        /// <summary>
        /// Stays null until the user first clicks a column header, and while null, SortMembers
        /// leaves members in the group's own order.
        /// </summary>
        private NSSortDescriptor ItsSortDescriptor;

        public GroupMembersTableViewModel(IEventAggregator eventAggregator, NetworkDataProvider networkDataProvider, AccessPointColorProvider accessPointColorProvider)
            : base(RowColorProvider.MemberTableRowColorProviderInstance)
        {
            ItsAccessPointColorProvider = accessPointColorProvider;

            ItsEventAggregator = eventAggregator;
            ItsNetworkDataProvider = networkDataProvider;

            // The list and lock are created before any subscription, so no handler can run against
            // a null list.
            InitCore();
            SubscribeCore();
        }

        void InitCore()
        {
            _accessPoints = new List<IAccessPoint>();
            _apLock = new object();
        }

        void SubscribeCore()
        {
            ItsEventAggregator.GetEvent<DetailsVisibilityChangedEvent>().Subscribe(OnDetailsTabVisibilityChanged);
        }

        void OnDetailsTabVisibilityChanged(bool isVisible)
        {
            if (isVisible)
            {
                // The handler is dispatched on the UI thread, which lets it raise the data-source
                // update that makes the table reload.
                ItsGroupMembersSubscriptionToken = ItsEventAggregator.GetEvent<NetworkDataGroupAvailableEvent>().Subscribe(OnGroupMembersChanged, ThreadOption.UIThread, true);
            } else
            {
                ItsEventAggregator.GetEvent<NetworkDataGroupAvailableEvent>().Unsubscribe(ItsGroupMembersSubscriptionToken);
            }
        }

        void OnGroupMembersChanged(NetworkDataGroupCollectionInfo args)
        {
            // With no group selected, the list keeps its previous contents and no update is
            // raised.
            INetworkDataGroup group = ItsNetworkDataProvider.ItsSelectedGroup;
            if (group == null)
            {
                return;
            }
            // Drains native objects created while the list is refilled and sorted.
            using (new NSAutoreleasePool())
            {
                lock (_apLock)
                {
                    // The whole list is replaced and then sorted inside the lock, so the table
                    // never sees a half-built or unsorted set.
                    _accessPoints.Clear();
                    _accessPoints.AddRange(group.ItsMembers);

                    SortMembers();

                    // Re-finds the selected member in the new order, for example moving the
                    // selection from row 0 to row 2 after a re-sort, and IndexOf gives -1 when
                    // that member is no longer in the group.
                    ItsLastSelectedRowIndex = _accessPoints.IndexOf(ItsNetworkDataProvider.ItsSelectedGroupMember);
                }
            }
            // Raised after the lock is released, and listeners then reload the table, which reads
            // back through GetRowCount and GetViewForItem.
            RaiseDataSourceUpdatedEvent();
        }

        /// <summary>
        /// Skips the call when the table reports the row this view model already stored, so a
        /// selection restored after a refresh is not pushed back to the provider, and a row of -1
        /// passes a null member.
        /// </summary>
        void OnRowIndexChanged(nint selectedRow)
        {
            // selectionDeferrer will take care of this
            if (ItsLastSelectedRowIndex == selectedRow)
            {
                return;
            }
            ItsLastSelectedRowIndex = selectedRow;

            ItsNetworkDataProvider.SetSelectedGroupMember(GetAccessPointForRow(selectedRow));
        }

        public override nint GetRowCount(NSTableView tableView)
        {
            lock (_apLock)
            {
                return _accessPoints.Count;
            }
        }

        public override void SelectionDidChange(NSNotification notification)
        {
            // We can't make changes to the UI while in the core of the notification.
            // So, send the change to a deferrer, which will a bit later fire with same event.
            // Then, just ignore the deferred notifications.
            if (_selectionDeferrer != null && _selectionDeferrer.ItsDeferFlag)
            {
                return;
            }

            // Notifications not sent by a table are ignored.
            var table = notification.Object as NSTableView;
            if (table == null)
            {
                return;
            }

            OnRowIndexChanged(table.SelectedRow);
        }

        protected override void Dispose(bool disposing)
        {
            // Removes the group-data subscription here as well, since the tab may still be visible
            // when the object is disposed.
            ItsEventAggregator.GetEvent<NetworkDataGroupAvailableEvent>().Unsubscribe(ItsGroupMembersSubscriptionToken);
            base.Dispose(disposing);
        }

        public override NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row)
        {
            // The row can be past the end if the list shrank after the table asked for the row
            // count, giving null and an unbound cell below.
            IAccessPoint ap = GetAccessPointForRow(row);

            string identifier = tableColumn.Identifier.ToString();

            // Cell views are reused per column identifier, so BindCell overwrites only the
            // properties of the column being bound.
            var cellView = tableView.MakeView(identifier, this) as NSTableCellView;

            // row count may change while creating cells
            if (ap == null)
            {
                return cellView;
            }

            if (cellView != null)
            {
                cellView.WantsLayer = true;
            }

            BindCell(cellView, identifier, tableView, ap);

            return cellView;
        }

        /// <summary>
        /// Virtual so subclasses can change binding, and an identifier not listed here leaves the
        /// reused cell as it was.
        /// </summary>
        protected virtual void BindCell(NSTableCellView cellView, string columnIdentifier, NSTableView tableView, IAccessPoint model)
        {
            NSTextField textField = cellView.TextField;

            switch (columnIdentifier)
            {
                case "SSIDColumn":
                    textField.StringValue = model.ItsSsid;
                    break;
                case "MACAddressColumn":
                    textField.StringValue = model.ItsBssid.ToString();
                    cellView.ImageView.Hidden = !model.ItsConnectedFlag;
                    break;
                case "SecurityColumn":
                    textField.StringValue = model.ItsSecurityString;
                    textField.ToolTip = model.ItsSecurityString;
                    // The icon is only replaced when the converter yields a non-blank image name.
                    string name = SecurityTypeToIconNameConverter.Convert(model.ItsSecurityString, true);
                    if (!String.IsNullOrWhiteSpace(name))
                        cellView.ImageView.Image = NSImage.ImageNamed(name);
                    break;

                case "SwatchColumn":
                    // Leaving the text in the "hot" cell gets ugly fast, so make it blank.
                    textField.StringValue = String.Empty;
                    // The swatch shows the same color the provider assigns to this access point
                    // elsewhere, converted to an NSColor.
                    textField.BackgroundColor = ItsAccessPointColorProvider.GetAccessPointColor(model).ToNSColor();
                    break;

                case "ChannelColumn":
                    textField.StringValue = ChannelStringConverter.GetChannelString(model, null);
                    break;

                case "PHYTypeColumn":
                    textField.StringValue = model.ItsPhyTypesString;
                    break;

                case "MaxDataRateColumn":
                    textField.StringValue = model.ItsPhyTypeSettings.ItsMaxRate.ToString();
                    break;
                case "MinDataRateColumn":
                    textField.StringValue = model.ItsPhyTypeSettings.ItsMinRate.ToString();
                    break;
                case "SignalColumn":
                    textField.StringValue = model.ItsRssiData.ItsLastReadRssi.ToString();
                    textField.TextColor = MacssiderColorFactory.SignalStrengthToNsColor(model.ItsRssiData.ItsLastReadRssi) ;
                    break;
                case "UtilizationColumn":
                    // P1 formats a fraction as a percentage with one decimal, so 0.456 becomes
                    // about 45.6%, and a null utilization formats as an empty string.
                    textField.StringValue = String.Format("{0:P1}", model.ItsPhyTypeSettings.ItsChannelUtilization);
                    break;
                case "ClientCountColumn":
                    textField.StringValue = model.ItsPhyTypeSettings.ItsClientCount.ToString();
                    break;
                case "VendorColumn":
                    textField.StringValue = model.ItsVendorName;
                    break;
            }
        }

        /// <summary>
        /// Returns null for any row outside the list, including -1, which NSTableView uses for no
        /// selection.
        /// </summary>
        IAccessPoint GetAccessPointForRow(nint row)
        {
            lock (_apLock)
            {
                if (row < 0 || row >= _accessPoints.Count )
                {
                    return null;
                }
                if (row < _accessPoints.Count)
                {
                    return _accessPoints[(int)row];
                }
            }
            return null;
        }

        public override bool ShouldReorder(NSTableView tableView, nint columnIndex, nint newColumnIndex)
        {
            // Keeps columns from being dragged into a new order.
            return false;
        }

        public IAccessPoint GetSelectedMember()
        {
            return ItsNetworkDataProvider.ItsSelectedGroupMember;
        }

        public override void SortDescriptorsChanged(NSTableView tableView, NSSortDescriptor[] oldDescriptors)
        {
            lock (_apLock)
            {
                // Only the first sort descriptor is used, and any secondary ones are ignored.
                ItsSortDescriptor = tableView.SortDescriptors.First();
                SortMembers();
                // Reloads while still holding the lock, so the table rebuilds from the freshly
                // sorted list.
                tableView.ReloadData();
            }
        }

        /// <summary>
        /// Callers must hold _apLock, and both current callers take it before calling. A key not
        /// matched below leaves the order unchanged.
        /// </summary>
        void SortMembers()
        {
            if (ItsSortDescriptor == null || !_accessPoints.Any())
            {
                return;
            }

            // Sort in reverse if not ascending.
            int sortFlag = ItsSortDescriptor.Ascending ? 1 : -1;

            switch (ItsSortDescriptor.Key)
            {
                case "MACAddressColumn":
                    // List.Sort is not stable, so members with equal keys may change places
                    // between refreshes.
                    _accessPoints.Sort((ap1, ap2) => ap1.ItsBssid.CompareTo(ap2.ItsBssid) * sortFlag);
                    break;

                case "ChannelColumn":
                    // Channels are ordered by their precomputed sort score rather than by the
                    // displayed channel string.
                    _accessPoints.Sort((ap1, ap2) => ap1.ItsChannelSortScore.CompareTo(ap2.ItsChannelSortScore) * sortFlag);
                    break;

                case "SSIDColumn":
                    _accessPoints.Sort((ap1, ap2) => ap1.ItsSsid.CompareTo(ap2.ItsSsid) * sortFlag);
                    break;

                case "SignalColumn":
                    _accessPoints.Sort((ap1, ap2) => ap1.ItsRssiData.ItsLastReadRssi.CompareTo(ap2.ItsRssiData.ItsLastReadRssi) * sortFlag);
                    break;

                case "PHYTypeColumn":
                    _accessPoints.Sort((ap1, ap2) => ap1.ItsPhyTypesString.CompareTo(ap2.ItsPhyTypesString) * sortFlag);
                    break;

                case "MaxDataRateColumn":
                    _accessPoints.Sort((ap1, ap2) => ap1.ItsPhyTypeSettings.ItsMaxRate.CompareTo(ap2.ItsPhyTypeSettings.ItsMaxRate) * sortFlag);
                    break;

                case "MinDataRateColumn":
                    _accessPoints.Sort((ap1, ap2) => ap1.ItsPhyTypeSettings.ItsMinRate.CompareTo(ap2.ItsPhyTypeSettings.ItsMinRate) * sortFlag);
                    break;

                case "UtilizationColumn":
                    // Nullable.Compare ranks null below any value, so members without utilization
                    // come first ascending and last descending.
                    _accessPoints.Sort((ap1, ap2) => Nullable.Compare(ap1.ItsPhyTypeSettings.ItsChannelUtilization, ap2.ItsPhyTypeSettings.ItsChannelUtilization) * sortFlag);
                    break;

                case "ClientCountColumn":
                    _accessPoints.Sort((ap1, ap2) => Nullable.Compare(ap1.ItsPhyTypeSettings.ItsClientCount, ap2.ItsPhyTypeSettings.ItsClientCount) * sortFlag);
                    break;

                case "VendorColumn":
                    // The static String.Compare accepts null vendor names and ranks them before
                    // any text.
                    _accessPoints.Sort((ap1, ap2) => String.Compare(ap1.ItsVendorName, ap2.ItsVendorName) * sortFlag);
                    break;
            }
        }
    }
}
