/*
 * Defines an event type that carries EventArgs and adds no members of its own.
 */
using System;

namespace RalnoVan.Inssider.Cloud.Events
{
  using RalnoVan.Infrastructure.Events;

  public class NewBssidEvent : BaseEvent<EventArgs> {}
}
