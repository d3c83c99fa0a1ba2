/*
 * Holds what the MEF-exported software updater works with: a Magpie analytics logger, access to
 * app settings, and the name of an encryption key file.
 */
using RalnoVan.Infrastructure.Interfaces;
using System.ComponentModel.Composition;
using RalnoVan.Monolith.Windows.Magpie;
using RalnoVan.Monolith.Windows.Resources;
using RalnoVan.Provisioning;
using RalnoVan.Services;

namespace RalnoVan.Monolith.Windows.Magpie
{
    [Export]
    public partial class SoftwareUpdater
    {
        #region Fields

        private readonly MagpieAnalyticsLogger _magpieAnalyticsLogger;
        private readonly IAppSettingsAccessor _userSettings;
        /// <summary>
        /// Readonly, so only a constructor can set this name.
        /// </summary>
        private readonly string _encryptionKeyFileName;

        #endregion Fields

    }
}
