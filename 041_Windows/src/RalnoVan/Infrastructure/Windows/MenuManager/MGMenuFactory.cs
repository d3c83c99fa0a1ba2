namespace RalnoVan.Infrastructure.Windows.MenuManager
{
    using System.ComponentModel.Composition;

    using RalnoVan.Infrastructure.Windows.Properties;

    /// <summary>
    /// Factory which builds standard menu items for the applications.
    /// </summary>
    [Export]
    public class MGMenuFactory
    {
        /// <summary>
        /// File menu item readonly field, weight is set by default.
        /// </summary>
        public readonly MGMenuItem FileMenuItem;

        /// <summary>
        /// Exit menu item readonly field, weight is set by default.
        /// </summary>
        public readonly MGMenuItem ExitMenuItem;

        /// <summary>
        /// Help menu item readonly field, weight is set by default.
        /// </summary>
        public readonly MGMenuItem HelpMenuItem;

        /// <summary>
        /// Check update menu item readonly field, weight is set by default.
        /// </summary>
        public readonly MGMenuItem CheckUpdateMenuItem;

        /// <summary>
        /// View menu item readonly field, weight is set by default.
        /// </summary>
        public readonly MGMenuItem ViewMenuItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="MGMenuFactory"/> class.
        /// </summary>
        public MGMenuFactory()
        {
            // Create standard menu items
            this.FileMenuItem = new MGMenuItem(Strings.MenuItem_FILE, 15);
            // Exit and Help share weight 1 while File, Check update and View use 14 to 16, so any
            // ordering by weight keeps these groups apart; changing a value moves the item
            // relative to the others.
            this.ExitMenuItem = new MGMenuItem(Strings.MenuItem_EXIT, 1);
            this.HelpMenuItem = new MGMenuItem(Strings.MenuItem_HELP, 1);
            this.CheckUpdateMenuItem = new MGMenuItem(Strings.MenuItem_CHECK_UPDATE, 14);
            this.ViewMenuItem = new MGMenuItem(Strings.MenuItem_VIEW, 16);
        }

        /// <summary>
        /// Creates and returns a menu item that acts as a separator.
        /// </summary>
        /// <param name="weight">The relative weight of the separator.</param>
        /// <returns>An new separator <see cref="MGMenuItem"/>.</returns>
        public MGMenuItem CreateSeparator(int weight)
        {
            // The label embeds the weight, so separators created with different weights get
            // different headers, for example weight 5 gives "---5---"; two separators with the
            // same weight get identical headers.
            var item = new MGMenuItem($"---{ weight }---", weight);
            // A separator is not meant to carry a foreground, so it is flagged here before being
            // returned.
            item.ForegroundForbidden = true;
            return item;
        }
    }
}
