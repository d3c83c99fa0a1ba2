/*
 * Event-bus event whose payload is a single bool.
 */
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.NetworksPresenter.Mac.Events
{
    public class DetailsVisibilityChangedEvent : BaseEvent<bool> { }
}
