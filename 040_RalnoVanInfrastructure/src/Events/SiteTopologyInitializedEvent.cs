
namespace RalnoVan.Infrastructure.Events
{
    public class SiteTopologyInitializedEvent : BaseEvent<bool> { }
}
