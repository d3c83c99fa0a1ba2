/*
 * Shows the members of the selected group in a table loaded from the EssidMembersTableView nib and
 * hosted in the ESSID members region. It supplies the shared member-table base with its outlet
 * table and its sortable column identifiers. The base handles group selection, data sourcing and
 * reloads.
 */
using System.ComponentModel.Composition;
using AppKit;
using Foundation;
using RalnoVan.Infrastructure.Mac.Prismac;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
	[Export]
	[RegionViewController("EssidMembersTableContentRegion")]
	[Register("EssidMembersTableViewController")]
	public class EssidMembersTableViewController : BaseMembersTableViewController, IPartImportsSatisfiedNotification
	{
		private string[] _columnIdentifiers;
		private NSTableView _tableView;

		public new EssidMembersTableView View
		{
			get { return (EssidMembersTableView)base.View; }
		}

		protected override string[] ItsSortableColumnNames
		{
			get { return _columnIdentifiers; }
		}

		protected override NSTableView ItsTableView
		{
			get { return ItsEssidMembersTableView; }
		}

		[Outlet]
		private NSTableView ItsEssidMembersTableView
		{
			get { return _tableView; }
			set { _tableView = value; }
		}

		public EssidMembersTableViewController() : base("EssidMembersTableView", NSBundle.MainBundle)
		{
			// Columns are referred to by identifier. Only the identifiers listed here are reported
			// to the base as sortable, and order is kept.
			_columnIdentifiers = new[]
				{
					"MACAddressColumn", 
					"ChannelColumn", 
					"MaxDataRateColumn",
					"MinDataRateColumn",
					"PHYTypeColumn",
					"SignalColumn", 
					"ClientCountColumn", 
					"UtilizationColumn", 
					"VendorColumn",
				};
		}

		private void ReleaseDesignerOutlets()
		{
			if (ItsEssidMembersTableView != null)
			{
				ItsEssidMembersTableView.Dispose();
				ItsEssidMembersTableView = null;
			}
		}
	}
}
