using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Models;

namespace RalnoVan.Inssider.Events
{
    public class GroupTypeSelectedEvent : BaseEvent<GroupTypeSelectionInfo> { }
}
