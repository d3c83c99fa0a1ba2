/*
 * Defines the column identifier strings for the channel networks table and a controller that
 * connects that table to BaseTableViewController. The controller hands the base class its table
 * outlet, the MEF-imported ChannelNetworksTableViewModel, and all six column identifiers as
 * sortable names. Once MEF has satisfied its imports, it attaches the base
 * DataSourceUpdatedEventHandler to the view model's DataSourceUpdatedEvent. It detaches that
 * handler when disposed explicitly.
 */
using System;
using System.ComponentModel.Composition;
using Foundation;
using AppKit;
using RalnoVan.Infrastructure.Mac.Prismac;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Models;
using RalnoVan.Inssider.Office.Services;
using RalnoVan.NetworksPresenter.Mac.Interfaces;
using RalnoVan.NetworksPresenter.Mac.UI;
using RalnoVan.NetworksPresenter.Mac.ViewModels;
using RalnoVan.NetworksPresenter.Office.Mac.ViewModels;
using RalnoVan.WiFi;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;
using ChannelNetworksTableViewModel = RalnoVan.NetworksPresenter.Office.Mac.ViewModels.ChannelNetworksTableViewModel;

namespace RalnoVan.NetworksPresenter.Office.Mac
{
	/// <summary>
	/// Identifier strings for the six columns of the channel networks table. The controller passes
	/// every one of them as a sortable column name.
	/// </summary>
	public static class ChannelNetworksTable
	{
		public static class ColumnIdentifiers
		{
			public const string SSID = "SsidColumn";
			public const string RADIO = "RadioColumn";
			public const string SIGNAL = "SignalColumn";
			public const string PHYTYPE = "PhyTypeColumn";
			public const string MIN = "MinColumn";
			public const string MAX = "MaxColumn";
		}
	}
}

namespace RalnoVan.NetworksPresenter.Office.Mac.Controllers
{
	[Register("ChannelNetworksTableViewController")]
	[RegionViewController("ChannelNetworksTableContentRegion")]
    [Export]
	public class ChannelNetworksTableViewController : BaseTableViewController, IPartImportsSatisfiedNotification
    {

        /// <summary>
        /// Set by MEF composition, so it stays null until imports are satisfied. ItsTableViewModel
        /// and the event subscription both rely on composition having run.
        /// </summary>
        [Import]
        ChannelNetworksTableViewModel ItsChannelNetworksTableViewModel;

        #region BaseTableViewController override
        /// <summary>
        /// The base class reaches the table through this property. It returns the outlet, which is
        /// null until the view has loaded.
        /// </summary>
        protected override NSTableView ItsTableView
        {
            get
            {
                return RalnoVanTableView;
            }
        }

        protected override BaseTableViewModel ItsTableViewModel
        {
            get
            {
                return ItsChannelNetworksTableViewModel;
            }
        }

        /// <summary>
        /// Returns the same array field on every read, so all six columns stay sortable.
        /// </summary>
        protected override string[] ItsSortableColumnNames
        {
            get
            {
                return ItsColumnIdentifiers;
            }
        }
        #endregion
		/// <summary>
		/// Filled by ConstructorInternal, which every constructor calls.
		/// </summary>
		string[] ItsColumnIdentifiers;			

		NSTableHeaderView _RalnoVanTableHeaderView;
		[Outlet]
		NSTableHeaderView RalnoVanTableHeaderView {
			get { return _RalnoVanTableHeaderView; }
			set { _RalnoVanTableHeaderView = value; }
		}

		NSTableView _RalnoVanTableView;
		[Outlet]
		NSTableView RalnoVanTableView {
			get { return _RalnoVanTableView; }
			set { _RalnoVanTableView = value; }
		}
			
		#region Constructors

		/// <summary>
		/// Runtime path used when wrapping an existing native instance.
		/// </summary>
		public ChannelNetworksTableViewController (IntPtr handle) : base (handle)
		{
			ConstructorInternal();
		}
		
		[Foundation.Export ("initWithCoder:")]
		public ChannelNetworksTableViewController (NSCoder coder) : base (coder)
		{
			ConstructorInternal();
		}

		/// <summary>
		/// Loads the view named "ChannelNetworksTableView" from the main bundle.
		/// </summary>
		public ChannelNetworksTableViewController () : base ("ChannelNetworksTableView", NSBundle.MainBundle)
		{
			ConstructorInternal ();
		}
		
		void ConstructorInternal ()
		{
			ItsColumnIdentifiers = new string[]{ChannelNetworksTable.ColumnIdentifiers.SSID,
							ChannelNetworksTable.ColumnIdentifiers.RADIO,
							ChannelNetworksTable.ColumnIdentifiers.SIGNAL,
							ChannelNetworksTable.ColumnIdentifiers.PHYTYPE,
							ChannelNetworksTable.ColumnIdentifiers.MIN,
							ChannelNetworksTable.ColumnIdentifiers.MAX
			};
		}
		#endregion

		#region private Methods
		#region IPartImportsSatisfiedNotification Members

		/// <summary>
		/// Invoked by MEF after the [Import] field is set. The subscription cannot happen in a
		/// constructor because the view model is still null there.
		/// </summary>
		public void OnImportsSatisfied ()
		{	
			SubscribeToDataSourceUpdates ();
		}
		#endregion

		void SubscribeToDataSourceUpdates ()
		{
			ItsTableViewModel.DataSourceUpdatedEvent += DataSourceUpdatedEventHandler;
		}
		#endregion

		#region overrides
		/// <summary>
		/// The handler is removed only when disposing is true, so the view model no longer holds a
		/// delegate to this controller.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (disposing) {
				ItsTableViewModel.DataSourceUpdatedEvent -= DataSourceUpdatedEventHandler;
			}
			
			base.Dispose (disposing);
		}
		#endregion

		/// <summary>
		/// Each outlet is disposed and cleared only if it was connected, so this is harmless when
		/// the view never loaded.
		/// </summary>
		void ReleaseDesignerOutlets ()
		{
			if (RalnoVanTableHeaderView != null) {
				RalnoVanTableHeaderView.Dispose ();
				RalnoVanTableHeaderView = null;
			}
			if (RalnoVanTableView != null) {
				RalnoVanTableView.Dispose ();
				RalnoVanTableView = null;
			}
		}
	}
}
