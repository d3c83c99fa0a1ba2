using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Model
{
    public class DataModelProviderEvent : BaseEvent<DataModelProviderEventArgs>
    {
    }
}
