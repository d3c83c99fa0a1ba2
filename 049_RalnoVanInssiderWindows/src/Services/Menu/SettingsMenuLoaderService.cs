/*
 * Menu loader exported under IMenuLoaderService. It imports the user and the menu service,
 * optionally a timeframe menu, and asks for top-level position 5.
 */
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Provisioning.Models;

namespace RalnoVan.Inssider.Windows.Services.Menu
{
    [Export(typeof (IMenuLoaderService))]
    public partial class SettingsMenuLoaderService : IMenuLoaderService
    {
        [Import]
        internal User ItsUser;

        [Import]
        internal IMenuService ItsMenuService;

        /// <summary>
        /// Null when no TimeframeMenu is exported, so code using it has to allow for that.
        /// </summary>
        [Import(AllowDefault = true)]
        internal TimeframeMenu ItsTimeframeMenu;

        public int ItsTopLevelPreferredPosition => 5;
    }
}
