/*
 * Menu loader base that holds menu items named for grouping by ESSID or by radio and for the 2 GHz
 * and 5 GHz bands, and imports the services they rely on. Obsolete-member warnings 612 and 618
 * stay off until the restore after the fields.
 */
#pragma warning disable 612, 618
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Inssider.Services;
using RalnoVan.Inssider.UI;
using RalnoVan.Infrastructure.Properties;
using RalnoVan.WiFiFrontend.Enums;
using RalnoVan.WiFiFrontend.ViewModels;
using RalnoVan.Inssider.Menu;
using RalnoVan.WiFi.Channels;

namespace RalnoVan.Winssider.Services.Menu
{
	/// <summary>
	/// Exported under this class's own contract, so MEF hands it only to imports of this type and
	/// not to imports of IMenuLoaderService.
	/// </summary>
	[Export(typeof(BaseRadioGroupsMenuLoaderService))]
	public class BaseRadioGroupsMenuLoaderService : IMenuLoaderService
	{
        #region Fields

        /// <summary>
        /// Readonly and not imported, so only a constructor can assign it.
        /// </summary>
        protected readonly IEventAggregator _eventAggregator;

        [Import]
	    protected IMenuService _menuService;
        [Import]
	    private NetworkDataGroupFilterService _networkDataGroupFilterService;
		[Import]
		protected SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;
		[Import]
		private WiFiAppStateViewModel _wiFiAppStateViewModel;

        #region Menu Items

	    protected MGMenuItem _groupByEssidMenuItem;
        protected MGMenuItem _groupByRadioMenuItem;
		protected MGMenuItem _bandFilterSeparator;
        protected MGMenuItem _twoGhzBandMenuItem;
        protected MGMenuItem _fiveGhzBandMenuItem;

        #endregion

        private WiFiAppStateType _filterSelectedAppStateType;

#pragma warning restore 612, 618

        #endregion
    }
}
