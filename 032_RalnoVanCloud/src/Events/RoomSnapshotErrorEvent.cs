/*
 * Event type deriving from BaseEvent with EventArgs as its type argument.
 */
using System;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Cloud.Events;

public class RoomSnapshotErrorEvent : BaseEvent<EventArgs>
{
    public RoomSnapshotErrorEvent() { }
}
