using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Windows.MenuManager;

namespace RalnoVan.Inssider.Windows.Services.Menu
{
    public partial class SettingsMenuLoaderService
    {
        /// <summary>
        /// The top-level Settings menu, with the timeframe choices when a timeframe menu is composed;
        /// null until Load.
        /// </summary>
        internal MGMenuItem ItsSettingsMenuItem;

        /// <summary>
        /// The signal threshold choices and the settings window, when composed (as the timeframe menu).
        /// </summary>
        [Import(AllowDefault = true)]
        internal SignalThresholdMenu ItsSignalThresholdMenu;

        public void Load()
        {
            ItsSettingsMenuItem = new MGMenuItem("_Settings", 5);
            ItsMenuService.AddMenuItem(ItsSettingsMenuItem, null);
            if (ItsTimeframeMenu != null)
            {
                ItsMenuService.AddMenuItem(ItsTimeframeMenu.CreateTimeframeMenuItem(), ItsSettingsMenuItem);
            }
            ItsSignalThresholdMenu?.AddSignalThresholdMenuItem(ItsSettingsMenuItem);
        }
    }
}
