using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;
using RalnoVan.Provisioning.Windows.Services;

namespace RalnoVan.Provisioning.Windows.ViewModels
{
    /// <summary>
    /// Exported through MEF so that the account menu entry can be composed by the app.
    /// </summary>
    [Export]
    public class AccountMenuItem
    {
        private MGMenuItem _menuItem;
        private readonly ITokenRepository _tokenRepository;
        private readonly IMenuService _menuService;
        private readonly IEventAggregator _eventAggregator;
    }
}
