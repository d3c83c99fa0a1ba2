using GROUPTYPE = RalnoVan.WiFi.Enums.GroupType;
using RalnoVan.Infrastructure.Models;
using RalnoVan.Infrastructure.Events;

//  Namespace
namespace RalnoVan.Local.Wifi.Event
{
	/// <summary>
	/// Event raised when the group type changes
	/// </summary>
	public class GroupTypeChangedEvent : BaseEvent<SingleEventArgs<GROUPTYPE>>
	{ }
}
