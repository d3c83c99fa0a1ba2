/*
 * Defines another EventArgs event type that subscribers can tell apart only by its type.
 */
using System;

namespace RalnoVan.Inssider.Cloud.Events
{
  using RalnoVan.Infrastructure.Events;

  public class RoomSnapshotErrorEvent : BaseEvent<EventArgs> {}
}
