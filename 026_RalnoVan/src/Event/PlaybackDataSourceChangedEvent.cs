using RalnoVan.Infrastructure.Events;
using RalnoVan.Model;

namespace RalnoVan.Event
{
    public class PlaybackDataSourceChangedEvent : BaseEvent<DataModelType> { }
}
