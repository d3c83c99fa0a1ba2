/*
 * Event type deriving from BaseEvent with bool as its type argument.
 */
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Cloud.Events;

public class AddRoomEvent : BaseEvent<bool>
{
    public AddRoomEvent() { }
}
