using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Enums;

namespace RalnoVan.Inssider.Events
{
    /// <summary>
    /// Carries the ViewType that a view is asked to switch to.
    /// </summary>
    public class RequestViewTypeChangeEvent : BaseEvent<ViewType> { }
}
