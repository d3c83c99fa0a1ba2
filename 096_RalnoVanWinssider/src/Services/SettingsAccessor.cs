/*
 * Exposes the application's Settings.Default as IAppSettingsAccessor.
 */
using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Properties;

namespace RalnoVan.Winssider.Services
{
    using Settings = RalnoVan.Infrastructure.Properties.Settings;

    [Export(typeof(IAppSettingsAccessor))]
    public partial class SettingsAccessor : IAppSettingsAccessor, IDisposable
    {
        /// <summary>
        /// There is nothing to release, because the accessor only works on the shared
        /// Settings.Default.
        /// </summary>
        public void Dispose()
        {
            // do nothing;
        }

        /// <summary>
        /// Upgrade copies the values saved by a previous application version, and Reload then reads
        /// the stored values back in.
        /// </summary>
        public void UpgradeSettingsAccessor()
        {
            Settings.Default.Upgrade();
            Settings.Default.Reload();
        }

        public void PersistSettings()
        {
            Settings.Default.Save();
        }
    }
}
