/*
 * Plugs the radio members table into the shared members-table base controller. It loads the
 * RadioMembersTableView nib, returns the nib's table outlet as the table the base class works
 * with, and lists three column identifiers as sortable. It is exported for composition and tied to
 * the RadioMembersTableContentRegion.
 */
using System.ComponentModel.Composition;
using AppKit;
using Foundation;
using RalnoVan.Infrastructure.Mac.Helpers;
using RalnoVan.Infrastructure.Mac.Prismac;
using RalnoVan.Infrastructure.Mac.UI;
using RalnoVan.NetworksPresenter.Mac.Events;
using RalnoVan.NetworksPresenter.Mac.ViewModels;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.WiFi.Models;
using ExportAttribute = System.ComponentModel.Composition.ExportAttribute;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
    [System.ComponentModel.Composition.Export]
    [RegionViewController("RadioMembersTableContentRegion")]
    [Register("RadioMembersTableViewController")]
    public class RadioMembersTableViewController : BaseMembersTableViewController, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Identifiers of the columns the base class may sort by. The constructor fills this, so it
        /// is null before construction finishes.
        /// </summary>
        private string[] _sortableColumnNames;

        protected override NSTableView ItsTableView
        {
            get { return RadioMembersTable; }
        }

        /// <summary>
        /// Hands the base class the array filled in Initialize. A column whose identifier is not
        /// listed there is left out of sorting.
        /// </summary>
        protected override string[] ItsSortableColumnNames
        {
            get { return _sortableColumnNames; }
        }

        public RadioMembersTableViewController()
            : base("RadioMembersTableView", NSBundle.MainBundle)
        {
            Initialize();
        }

        /// <summary>
        /// Only the parameterless constructor runs this, and it is the only constructor here.
        /// </summary>
        private void Initialize()
        {
            _sortableColumnNames = new[]
                {
                    "MACAddressColumn",
                    "SSIDColumn",
                    "ClientCountColumn"
                };
        }

        [Outlet]
        private NSTableView RadioMembersTable { get; set; }

        /// <summary>
        /// Disposes the table outlet and clears the reference. The null check makes a second call
        /// do nothing.
        /// </summary>
        private void ReleaseDesignerOutlets()
        {
            if (RadioMembersTable != null)
            {
                RadioMembersTable.Dispose();
                RadioMembersTable = null;
            }
        }
    }
}
