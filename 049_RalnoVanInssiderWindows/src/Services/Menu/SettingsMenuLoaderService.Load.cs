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

        public void Load()
        {
            ItsSettingsMenuItem = new MGMenuItem("_Settings", 5);
            ItsMenuService.AddMenuItem(ItsSettingsMenuItem, null);
            if (ItsTimeframeMenu != null)
            {
                ItsMenuService.AddMenuItem(ItsTimeframeMenu.CreateTimeframeMenuItem(), ItsSettingsMenuItem);
            }
        }
    }
}
