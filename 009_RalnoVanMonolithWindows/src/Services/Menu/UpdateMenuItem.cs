using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Monolith.Windows.Properties;
using RalnoVan.Monolith.Windows.Magpie;

namespace RalnoVan.Monolith.Windows.Services.Menu
{
    /// <summary>
    /// Displays a Menu Item on the Tools->Update menu that is active when a
    /// new update to the app is available via Magpie. Clicking on the item
    /// will download and start an update.
    /// </summary>
    [Export]
    public class UpdateMenuItem : IPartImportsSatisfiedNotification
    {
        #region Class Members

        /// <summary>
        /// Application menu item
        /// </summary>
		private MGMenuItem _updateMenuItem;

		/// <summary>
		/// Update Channel options menu item
		/// </summary>
		private MGMenuItem _updateChannelMenuItem;

        /// <summary>
        /// The application settings accessor.
        /// </summary>
        [Import]
        internal IAppSettingsAccessor appSettingsAccessor;

        /// <summary>
        /// The menu service for adding menu items
        /// </summary>
        [Import]
        internal IMenuService menuService;

        /// <summary>
        /// The software updater service to check for updates
        /// </summary>
        [Import]
        internal SoftwareUpdater softwareUpdater;

        #endregion

        #region Methods
        /// <summary>
        /// Reads the update channel stored in the settings
        /// and returns the subscribed update channel
        /// </summary>
        private int ItsCurrentSubscribedChannel => Settings.Default.updateChannel;
        #endregion
    }
}
