/*
 * Returns event objects by type, each constructible via new(), and registers a default dispatcher.
 */
namespace RalnoVan.Infrastructure.Events
{
    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
        void RegisterDefaultDispatcher(IDispatcherFacade dispatcher);
    }
}
