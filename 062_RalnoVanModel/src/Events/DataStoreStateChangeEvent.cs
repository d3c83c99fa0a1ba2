/*
 * Declares an event class that closes BaseEvent over DataStoreStateEventArgs and adds no members.
 */
using RalnoVan.Infrastructure.Events;
namespace RalnoVan.Model.Events
{
    public class DataStoreStateChangeEvent : BaseEvent<DataStoreStateEventArgs> { }
}
