/*
 * Specializes the group members table so that DrillInTableCellView cells show link buttons in the
 * SSID, MAC address and channel columns, while every other cell falls back to the base binding.
 * Clicking a link maps the button back to its table row, then, under the base class's _apLock,
 * picks that access point from _accessPoints. It hands the access point to DrillDownHelper to open
 * the matching SSID, MAC or channel group. Handlers are attached once per cell view and resolve
 * the row at click time, so recycled cells stay correct.
 */
using System;
using System.Linq;
using System.ComponentModel.Composition;
using AppKit;
using CoreGraphics;
using RalnoVan;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using RalnoVan.WiFi.Services;
using RalnoVan.NetworksPresenter.Mac.ViewModels;
using RalnoVan.NetworksPresenter.Mac.Views;
using Foundation;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider;
using RalnoVan.Inssider.Services;
using RalnoVan.WiFi.Converters;
using RalnoVan.WiFi.Helpers;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.InssiderPlus.Mac.ViewModels
{
    [Export(typeof(GroupMembersTableViewModel))]
    public class OfficeGroupMembersTableViewModel
        : GroupMembersTableViewModel
    {
        [ImportingConstructor]
        public OfficeGroupMembersTableViewModel(IEventAggregator eventAggregator, NetworkDataProvider networkDataProvider, AccessPointColorProvider accessPointColorProvider)
            : base(eventAggregator, networkDataProvider, accessPointColorProvider)
        {
        }

		protected override void BindCell(NSTableCellView cellView, string columnIdentifier, NSTableView tableView, IAccessPoint model)
		{
			var textField = cellView.TextField;
			// A DrillInTableCellView in a column other than the three below gets no binding at all
			// here, not even the base one.
			var linkCell = cellView as DrillInTableCellView;

            if (linkCell == null)
            {
                base.BindCell(cellView, columnIdentifier, tableView, model);
                return;
            }

	        switch (columnIdentifier)
	        {
				case "SSIDColumn":
					textField.StringValue = model.ItsSsid;
                    linkCell.ItsLinkBtn.Hidden = false;
                    // Subscribing to Activated gives the button an action, so this check stops a
                    // reused cell view from piling up duplicate handlers.
                    if (linkCell.ItsLinkBtn.Action == null)
                    {
                        // The row is looked up from the clicked button at click time, so a
                        // recycled cell drills into the row it currently shows rather than the
                        // model it was first bound with.
                        linkCell.ItsLinkBtn.Activated += (s, e) => DrillDownSsid(tableView.RowForView(s as NSButton));
                    }

				    break;
				case "MACAddressColumn":
					textField.StringValue = model.ItsBssid.ToString();
                    // The image view is shown only when ItsConnectedFlag is true.
                    cellView.ImageView.Hidden = !model.ItsConnectedFlag;
                    linkCell.ItsLinkBtn.Hidden = false;
                    if (linkCell.ItsLinkBtn.Action == null)
                    {
                        linkCell.ItsLinkBtn.Activated += (s, e) => DrillDownBssid(tableView.RowForView(s as NSButton));
                    }

				    break;
				case "ChannelColumn":
					textField.StringValue = ChannelStringConverter.GetChannelString(model);

					// The link is hidden when the helper reports no channel group for the primary
					// channel. Its handler is still attached, so it works once the cell is reused
					// for a channel that can drill in.
					var canDrillDownToChannelGroup = drillDownHelper.Value.CanDrillDownToChannelGroup(model.DeterminePrimaryChannel());
                    linkCell.ItsLinkBtn.Hidden = !canDrillDownToChannelGroup;
                    if (linkCell.ItsLinkBtn.Action == null)
                    {
                        linkCell.ItsLinkBtn.Activated += (s, e) => DrillDownChannel(tableView.RowForView(s as NSButton));
                    }

				    break;
			}
		}

        /// <summary>
        /// The list may change between binding and click, so each drill method rechecks the row
        /// under _apLock. RowForView returns -1 for a view no longer in the table, and the bounds
        /// check rejects that.
        /// </summary>
        private void DrillDownSsid(nint row)
        {
            lock (_apLock)
            {
                if (row < 0 || row >= _accessPoints.Count)
                    return;
                var ap = _accessPoints[(int)row];
                drillDownHelper.Value.DrillDownToNetworkDataGroup(ap, GroupType.SSID);
            }
        }

        private void DrillDownBssid(nint row)
        {
            lock (_apLock)
            {
                if (row < 0 || row >= _accessPoints.Count)
                    return;
                var ap = _accessPoints[(int)row];
                drillDownHelper.Value.DrillDownToNetworkDataGroup(ap, GroupType.MAC);
            }
        }

        private void DrillDownChannel(nint row)
        {
            lock (_apLock)
            {
                if (row < 0 || row >= _accessPoints.Count)
                    return;
                var ap = _accessPoints[(int)row];
                drillDownHelper.Value.DrillDownToChannelGroup(ap);
            }
        }

        /// <summary>
        /// With Lazy, the helper is resolved on first use during binding or clicking, not when this
        /// view model is composed.
        /// </summary>
        [Import]
	    private Lazy<DrillDownHelper> drillDownHelper;
    }
}
