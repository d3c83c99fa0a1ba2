/*
 * Update menu part exported by MEF under its own type, whose settings accessor, menu service and
 * software updater are field imports filled in during composition. Because it implements
 * IPartImportsSatisfiedNotification, MEF calls it back once those imports are set. The subscribed
 * update channel is read fresh from the user's local settings on each access.
 */
using System.Windows;
using RalnoVan.Monolith.Windows.Magpie;
using RalnoVan.Infrastructure.Models;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Enums;
using Magpie.Models;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Management;
using WPFLocalizeExtension.Engine;
using RalnoVan.Monolith.Windows.Resources;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using System.Windows.Controls;
using RalnoVan.Infrastructure.Windows;

namespace RalnoVan.Monolith.Windows.Services.Menu
{
    [Export]
    public partial class UpdateMenuItem : IPartImportsSatisfiedNotification
    {
        #region // :.. Local Variables ..: //

        private MGMenuItem _updateSoftwareMenuItem;
        private MGMenuItem _status;

        #endregion Local Variables

        #region // :.. Imports ..: //

        /// <summary>
        /// Field imports are assigned by MEF after the constructor runs, so they are still null
        /// inside the constructor and only usable once imports are satisfied.
        /// </summary>
        [Import]
        internal IAppSettingsAccessor _appSettingsAccessor;

        [Import]
        internal IMenuService _menuService;

        [Import]
        internal SoftwareUpdater _softwareUpdater;

        #endregion Imports

        /// <summary>Represents the current channel subscribed to based on end-user local settings</summary>
        private int ItsCurrentSubscribedChannel
        {
            get
            {
                // Reads the stored channel on every access and falls back to UpdateChannel.Stable
                // when nothing is stored, then passes the enum through ToInt to return it as an
                // int.
                return _appSettingsAccessor.GetSetting<UpdateChannel>(
                    "SELECTED_UPDATE_CHANNEL",
                    UpdateChannel.Stable).ToInt();
            }
        }
    }
}
