/*
 * Declares an event whose payload is RequestDefaultAppViewEventArgs; it adds no members.
 */
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Tonic.Common.Events
{
  public class RequestDefaultAppViewEvent : BaseEvent<RequestDefaultAppViewEventArgs>
  {
    // no additional actions
  }
}
