/*
 * Declares an exported MEF part that holds the update menu items and the services they need.
 * Because it implements the imports-satisfied notification, MEF calls back once all its imports
 * are set.
 */
#region

using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.MetaView.Properties;
using RalnoVan.Monolith.Windows.Magpie;

#endregion

namespace RalnoVan.Monolith.Windows.Services.Menu
{
    [Export]
    public class UpdateMenuItem : IPartImportsSatisfiedNotification
    {
        private MGMenuItem ItsStartCheckingUpdatesMenuItem;
        private MGMenuItem ItsCheckForUpdatesMenuItem;
        [Import]
        // ReSharper disable once InconsistentNaming
        internal IAppSettingsAccessor ItsInsiderAppSettingsAccessor;
        [Import]
        // ReSharper disable once InconsistentNaming
        internal IMenuService ItsMenuService;
        [Import]
        internal SoftwareUpdater ItsSoftwareUpdate;

        /// <summary>
        /// Reads the setting again on every access, with -1 passed as the default. The settings
        /// accessor import must be set before this is read.
        /// </summary>
        private int ItsCurrentSubscribedChannel => ItsInsiderAppSettingsAccessor.GetValueOrDefault<int>(SettingsKeys.ItsCurrentUpdateChannelKey, -1);
    }
}
