
namespace RalnoVan.Infrastructure.Events
{
    public class ApplicationShortcutKeyRequestEvent : BaseEvent<string> { }
}
