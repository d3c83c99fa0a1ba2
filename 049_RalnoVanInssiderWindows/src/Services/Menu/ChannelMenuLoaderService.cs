/*
 * Menu loader exported to MEF under IMenuLoaderService. It keeps a group-type synchronizer, a
 * default menu item, the view menu loader and the provisioned user, and asks for top-level
 * position 0, ahead of the file menu's 2.
 */
using System.ComponentModel.Composition;
using RalnoVan.Inssider.Interfaces;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Provisioning.Models;

namespace RalnoVan.Inssider.Windows.Services.Menu
{
    [Export(typeof(IMenuLoaderService))]
    public partial class ChannelMenuLoaderService : IMenuLoaderService
    {
        private readonly ISelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;
        internal MGMenuItem ItsDefaultMenuItem;
        private readonly ViewMenuLoaderService _viewMenuLoaderService;
        private readonly User _user;
        public int ItsTopLevelPreferredPosition => 0;
    }
}
