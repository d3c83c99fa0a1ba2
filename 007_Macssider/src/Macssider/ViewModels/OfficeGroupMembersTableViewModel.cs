/*
 * Binds the table cells that list a group's access points and adds drill-in link buttons on
 * drill-in cells. The buttons open the SSID's network group, the BSSID's access-point group or the
 * primary channel's channel group. Each handler resolves the clicked row at click time, looks up
 * the access point under _apLock and passes it to DrillDownHelper, which is created lazily on
 * first use.
 */
using AppKit;
using Foundation;
using System;
using System.ComponentModel.Composition;
using System.Linq;
using RalnoVan.Inssider.Office.Services;
using RalnoVan.Inssider.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.NetworksPresenter.Mac.ViewModels;
using RalnoVan.NetworksPresenter.Mac.Views;
using RalnoVan.WiFi.Converters;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Helpers;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Services;
using RalnoVan.Inssider.Enums;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace Macssider.ViewModels
{
    [Export(typeof(GroupMembersTableViewModel))]
    public class OfficeGroupMembersTableViewModel : GroupMembersTableViewModel
    {
        [Import]
        private Lazy<DrillDownHelper> _drillDownHelper;

        [ImportingConstructor]
        public OfficeGroupMembersTableViewModel(IEventAggregator eventAggregator,
            NetworkDataProvider networkDataProvider, AccessPointColorProvider accessPointColorProvider)
            : base(eventAggregator, networkDataProvider, accessPointColorProvider)
        {
        }

        protected override void BindCell(NSTableCellView cellView, string columnIdentifier, NSTableView tableView,
            IAccessPoint model)
        {
            var textField = cellView.TextField;
            var drillInCellView = cellView as DrillInTableCellView;

            // Cells that are not drill-in cells get the base binding unchanged.
            if (drillInCellView == null)
            {
                base.BindCell(cellView, columnIdentifier, tableView, model);
                return;
            }

            // For drill-in cells, columns other than these three are left unbound.
            switch (columnIdentifier)
            {
                case "SSIDColumn":
                    textField.StringValue = model.ItsSsid;
                    drillInCellView.ItsLinkBtn.Hidden = false;
                    // A handler is attached only while the button has no Action. In Xamarin.Mac,
                    // subscribing to Activated assigns one, so a reused cell view is not wired
                    // twice and keeps its first handler.
                    if (drillInCellView.ItsLinkBtn.Action == null)
                    {
                        drillInCellView.ItsLinkBtn.Activated += (sender, e) =>
                        {
                            // The row is taken from the button when it is clicked rather than
                            // fixed now, so a reused cell still opens the row it currently shows.
                            LaunchJumpTo(tableView.RowForView((NSButton) sender));
                        };
                    }
                    break;
                case "MACAddressColumn":
                    textField.StringValue = model.ItsBssid.ToString();
                    // The image view appears only for the connected access point.
                    cellView.ImageView.Hidden = !model.ItsConnectedFlag;
                    drillInCellView.ItsLinkBtn.Hidden = false;
                    if (drillInCellView.ItsLinkBtn.Action == null)
                    {
                        drillInCellView.ItsLinkBtn.Activated += (sender, e) =>
                        {
                            LaunchJumpTo(tableView.RowForView((NSButton) sender), GroupType.AccessPointGroup);
                        };
                    }
                    break;
                case "ChannelColumn":
                    textField.StringValue = ChannelStringConverter.GetChannelString(model);
                    // The link shows only when DrillDownHelper allows a drill-down to the primary
                    // channel's group.
                    drillInCellView.ItsLinkBtn.Hidden =
                        !_drillDownHelper.Value.CanDrillDownToChannelGroup(model.DeterminePrimaryChannel());
                    if (drillInCellView.ItsLinkBtn.Action == null)
                    {
                        drillInCellView.ItsLinkBtn.Activated += (sender, e) =>
                        {
                            LaunchChannelJumpTo(tableView.RowForView((NSButton) sender));
                        };
                    }
                    break;
            }
        }

        private void LaunchJumpTo(nint rowIndex)
        {
            // The lock keeps the count check and the indexing on the same list state.
            lock (_apLock)
            {
                // RowForView gives -1 for a view not in the table, and the list may have shrunk
                // since binding, so out-of-range rows are dropped silently.
                if ((rowIndex < 0) || (rowIndex >= _accessPoints.Count))
                    return;

                var ap = _accessPoints[(int) rowIndex];

                _drillDownHelper.Value.DrillDownToNetworkDataGroup(ap, GroupType.NetworkGroup);
            }
        }

        private void LaunchJumpTo(nint rowIndex, GroupType groupTypeToOpen)
        {
            lock (_apLock)
            {
                if ((rowIndex < 0) || (rowIndex >= _accessPoints.Count))
                    return;

                var ap = _accessPoints[(int) rowIndex];

                _drillDownHelper.Value.DrillDownToNetworkDataGroup(ap, groupTypeToOpen);
            }
        }

        private void LaunchChannelJumpTo(nint rowIndex)
        {
            lock (_apLock)
            {
                if ((rowIndex < 0) || (rowIndex >= _accessPoints.Count))
                    return;

                var ap = _accessPoints[(int) rowIndex];

                _drillDownHelper.Value.DrillDownToChannelGroup(ap);
            }
        }
    }
}
