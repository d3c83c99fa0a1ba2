/*
 * Drives the main group table in the group table content region. It gives the base table
 * controller its view model, outlet table and sortable identifiers. It then adapts the columns: it
 * hides detail columns in summary mode, splits the view width among columns in details mode, and
 * retitles headers for non-WiFi or SSID grouping. TrySelectingGroupFromSelectedMember forces a
 * view-model refresh and sets a flag, so the next reload scrolls the selected row into view.
 */
using System.Collections.Generic;
using AppKit;
using Foundation;
using System.ComponentModel.Composition;
using RalnoVan.NetworksPresenter.Mac.ViewModels;
using RalnoVan.WiFi.Enums;
using RalnoVan.Inssider.Enums;
using System.Linq;
using RalnoVan.Infrastructure.Mac.Prismac;
using RalnoVan.NetworksPresenter.Mac.Interfaces;
using RalnoVan.Infrastructure.Mac.Services;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
	[Export]
    [RegionViewController(VIEW_REGION_NAME)]
	[Register("GroupTableViewController")]
	public class GroupTableViewController : BaseTableViewController, 
    IPartImportsSatisfiedNotification, IGroupTableViewController
	{
        /// <summary>
        /// Public so that other code can name the same region the attribute registers.
        /// </summary>
        public const string VIEW_REGION_NAME = "GroupTableContentRegion";

		[Import]
		private GroupTableViewModel _viewModel;

		private NSTableColumn _ssidColumn;
		private NSTableColumn _channelColumn;
		private NSTableColumn _bssidCountColumn;

		private string[] _columnIdentifiers;

		/// <summary>
		/// Set by TrySelectingGroupFromSelectedMember, then read and cleared by the next ReloadData
		/// that finds the table connected.
		/// </summary>
		private bool _readyToReselectTableView;
		/// <summary>
		/// Detail columns hidden in summary mode, and the order in which ResetDisplayMode hands out
		/// width shares.
		/// </summary>
		private string[] _columnOrderInModes;
		/// <summary>
		/// Fractions of the width left after the swatch and radio MAC columns. The first fraction
		/// goes to the SSID column and the rest go to the detail columns in order.
		/// </summary>
		private float[] _detailsModeColumnWidths;

		private NSTableView _groupTableView;
		private NSTableHeaderView _groupTableHeaderView;

		#region Constructors

		protected override BaseTableViewModel ItsTableViewModel
		{
			get { return _viewModel; }
		}

		protected override NSTableView ItsTableView
		{
			get { return ItsGroupTableView; }
		}

		protected override string[] ItsSortableColumnNames
		{
			get { return _columnIdentifiers; }
		}

		public GroupTableViewController() : base("GroupTableView", NSBundle.MainBundle)
		{
			_columnIdentifiers = new[]
				{ 
					"RadioMacColumn",
					"SSIDsColumn", 
					"BSSIDCountColumn", 
					"ChannelColumn", 
					"MaxDataRateColumn",
					"MinDataRateColumn",
					"PHYTypeColumn",
					"SignalColumn", 
					"ClientCountColumn", 
				};
			_columnOrderInModes = new[]
				{
					"ChannelColumn", 
					"SignalColumn",
					"BSSIDCountColumn",
					"PHYTypeColumn", 
					"SecurityTypesColumn",
					"MinDataRateColumn",
					"MaxDataRateColumn",
					"ClientCountColumn",
				};
			_detailsModeColumnWidths = new[]
				{
					0.16f,
					0.12f,
					0.13f,
					0.092f,
					0.116f,
					0.094f,
					0.11f,
					0.11f,
					0.07f,
				};
		}

		#endregion

	    public new GroupTableView View
	    {
            get { return (GroupTableView)base.View; }
	    }

		[Outlet]
		private NSTableView ItsGroupTableView
		{
			get { return _groupTableView; }
			set { _groupTableView = value; }
		}

		[Outlet]
		private NSTableHeaderView ItsGroupTableHeaderView
		{
			get { return _groupTableHeaderView; }
			set { _groupTableHeaderView = value; }
		}

		/// <summary>
		/// The swatch, SSID and radio MAC columns must exist, and at least one detail column must
		/// be found, or the width split throws. Example: a view width of 1000, a swatch of 20 and a
		/// hidden radio MAC column leave 980. SSID gets 156.8, the seven detail columns before the
		/// last take 756.56, and the last column gets 1000 − 933.36 = 66.64.
		/// </summary>
		public void ResetDisplayMode()
		{
			var columns = new List<NSTableColumn>();
			foreach (var id in _columnOrderInModes)
			{
				var column = FindColumnFromIdentifier(id);
				// A missing column is skipped, so its share moves to the next column that is
				// found.
				if (column != null)
				{
					columns.Add(column);
				}
			}

			var swatchColumn = FindColumnFromIdentifier("SwatchColumn");
			var ssidColumn = FindColumnFromIdentifier("SSIDsColumn");
			var radioMacColumn = FindColumnFromIdentifier("RadioMacColumn");
			// A hidden radio MAC column takes no width out of the split.
			var widthSum = (radioMacColumn.Hidden ? 0 : radioMacColumn.Width) + swatchColumn.Width;
			var viewWidth = View.Frame.Width;
			var remainingWidth = viewWidth - widthSum;
			var widthShareIndex = 0;
			ssidColumn.Width = remainingWidth*_detailsModeColumnWidths[widthShareIndex++];
			widthSum += ssidColumn.Width;

			// Every details column but the last takes its share, in order after the SSID share.
			for (int i = 0; i < columns.Count - 1; i++)
			{
				var column = columns[i];
				var width = remainingWidth*_detailsModeColumnWidths[widthShareIndex++];
				column.Width = width;
				widthSum += width;
			}
			// The last column takes whatever width remains, so the columns together fill the view
			// exactly.
			columns.Last().Width = (viewWidth - widthSum);
		}

		/// <summary>
		/// Summary mode hides every detail column that is found, and any other mode shows them.
		/// Column widths are not changed here.
		/// </summary>
		public void HandleDisplayMode(GroupTableDisplayMode displayMode)
		{
			foreach (var identifier in _columnOrderInModes)
			{
				var column = FindColumnFromIdentifier(identifier);
				if (column != null)
				{
					column.Hidden = displayMode == GroupTableDisplayMode.Summary ? true : false;
				}
			}
		}

		public void OnImportsSatisfied()
		{
			SetupEvents();
		}

		private void SetupEvents()
		{
			ItsTableViewModel.DataSourceUpdatedEvent += DataSourceUpdatedEventHandler;
		}

		protected override void ReloadData()
		{
			// Returns quietly while the outlet table is not connected, and in that case the
			// reselect flag stays set.
			if (ItsTableView == null)
			{
				return;
			}
			base.ReloadData();
			if (_readyToReselectTableView)
			{
				((NSTableView)ItsTableView.Animator).ScrollRowToVisible(ItsTableView.SelectedRow);
				_readyToReselectTableView = false;
			}
		}

		/// <summary>
		/// The flag makes the next ReloadData scroll the selected row into view, after which the
		/// flag is cleared.
		/// </summary>
		public void TrySelectingGroupFromSelectedMember()
		{
			((GroupTableViewModel)ItsTableViewModel).ForceRefresh();
			_readyToReselectTableView = true;
		}

		public override void AwakeFromNib()
		{
			base.AwakeFromNib();

			// Cached after the base wakes, because UpdateTableForGroupType retitles these columns
			// and therefore needs AwakeFromNib to have run.
			_ssidColumn = FindColumnFromIdentifier("SSIDsColumn");
			_channelColumn = FindColumnFromIdentifier("ChannelColumn");
			_bssidCountColumn = FindColumnFromIdentifier("BSSIDCountColumn");
		}

		protected override void Dispose(bool disposing)
		{
			ItsTableViewModel.DataSourceUpdatedEvent -= DataSourceUpdatedEventHandler;
			base.Dispose(disposing);
		}

		/// <summary>
		/// Non-WiFi groups get plural header texts and a visible radio MAC column, while SSID
		/// groups hide that column. Any other group type returns before the headers are
		/// reformatted, so the formatter runs only after the header text has changed.
		/// </summary>
		public void UpdateTableForGroupType(GroupType groupType)
		{
			var radioMacColumn = FindColumnFromIdentifier("RadioMacColumn");
			switch (groupType)
			{
				case GroupType.NonWiFi:
					_ssidColumn.HeaderCell.StringValue = "SSIDS";
					_channelColumn.HeaderCell.StringValue = "CHANNEL";
					_bssidCountColumn.HeaderCell.StringValue = "# SSIDS";
					if (!radioMacColumn.Hidden)
					{
						radioMacColumn.Hidden = true;
					}
					radioMacColumn.Hidden = false;
					break;
				case GroupType.Ssid:
					_ssidColumn.HeaderCell.StringValue = "SSID";
					_channelColumn.HeaderCell.StringValue = "CHANNELS";
					_bssidCountColumn.HeaderCell.StringValue = "# RADIOS";
					radioMacColumn.Hidden = true;
					break;
				default:
					return;
			}

			MacssiderTableHeaderFormatterFactory.DefaultFormatter.FormatHeader(ItsTableView);
		}

		private void ReleaseDesignerOutlets()
		{
			if (ItsGroupTableView != null)
			{
				ItsGroupTableView.Dispose();
				ItsGroupTableView = null;
			}
			if (ItsGroupTableHeaderView != null)
			{
				ItsGroupTableHeaderView.Dispose();
				ItsGroupTableHeaderView = null;
			}
		}
	}
}
