using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Events;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Provisioning.Models;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.Inssider.Windows.Services.Menu
{
    public partial class ChannelMenuLoaderService
    {
        private readonly IEventAggregator _eventAggregator;

        [ImportingConstructor]
        public ChannelMenuLoaderService(ISelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer, ViewMenuLoaderService viewMenuLoaderService, User user, IEventAggregator eventAggregator)
        {
            _selectedGroupTypeSynchronizer = selectedGroupTypeSynchronizer;
            _viewMenuLoaderService = viewMenuLoaderService;
            _user = user;
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// Adds Channels to the View menu: choosing it groups the networks by channel, as the
        /// grouping buttons do, with the View menu as the source, and selects the channels view
        /// (the view the program's composer shows for it).
        /// </summary>
        public void Load()
        {
            ItsDefaultMenuItem = new MGMenuItem("Channels", 10);
            ItsDefaultMenuItem.ItsCommand = new MGCommand(() =>
            {
                _selectedGroupTypeSynchronizer.SynchronizeWithGroupType(GroupType.Channels, GroupTypeSelectionSourceType.ViewMenu);
                _eventAggregator.GetEvent<ViewTypeSelectedEvent>().Publish(ViewType.Channels);
            });
            _viewMenuLoaderService.MenuService.AddMenuItem(ItsDefaultMenuItem, _viewMenuLoaderService.MenuService.ViewMenuItem);
        }
    }
}
