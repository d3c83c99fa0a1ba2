using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Windows.MenuManager;

namespace RalnoVan.Infrastructure.Windows.Events
{
    public class MenuItemClickEvent : BaseEvent<MGMenuItem> { }
}
