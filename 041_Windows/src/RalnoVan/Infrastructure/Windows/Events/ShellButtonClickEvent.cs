using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Infrastructure.Windows.Events
{
    public class ShellButtonClickEvent : BaseEvent<string> { }
}
