using System.Collections.Generic;
using Magpie.Models;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.MenuManager;

namespace RalnoVan.Monolith.Windows.Services.Menu
{
    public partial class UpdateMenuItem
    {
        /// <summary>
        /// Hangs "check for updates" under Help, with the subscribed update channel beside it as a status line.
        /// </summary>
        public void OnImportsSatisfied()
        {
            var helpMenuItem = _menuService.ItsMenuFactory.HelpMenuItem;

            _updateSoftwareMenuItem = _menuService.ItsMenuFactory.CheckUpdateMenuItem;
            _updateSoftwareMenuItem.ItsCommand = new MGCommand(() => _softwareUpdater.ForceCheck());
            _menuService.AddMenuItem(_updateSoftwareMenuItem, helpMenuItem);

            _status = new MGMenuItem(((UpdateChannel)ItsCurrentSubscribedChannel).ToString(), _updateSoftwareMenuItem.ItsWeight + 1) { ItsEnabledFlag = false };
            _menuService.AddMenuItem(_status, helpMenuItem);
        }
    }

    internal static class AppSettingsAccessorExtensions
    {
        /// <summary>
        /// The stored setting, or <paramref name="defaultValue"/> when none is stored (the accessor reads default(T)).
        /// </summary>
        public static T GetSetting<T>(this IAppSettingsAccessor appSettingsAccessor, string key, T defaultValue)
        {
            T value = appSettingsAccessor.ReadDefaultSetting<T>(key);
            return EqualityComparer<T>.Default.Equals(value, default(T)) ? defaultValue : value;
        }
    }
}
