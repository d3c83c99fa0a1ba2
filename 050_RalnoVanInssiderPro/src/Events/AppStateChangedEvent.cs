using RalnoVan.Infrastructure.Events;
using RalnoVan.InssiderPro.Enums;

namespace RalnoVan.InssiderPro.Events
{
    /// <summary>
    /// Published with the main window's start-up stage when it changes (AppStateViewModel); ProUIComposer
    /// places the views by it.
    /// </summary>
    public class AppStateChangedEvent : BaseEvent<InssiderAppState> { }
}
