using RalnoVan.Infrastructure.Events;
using System;

namespace RalnoVan.Tonic.Common.Events
{
  /// <summary>
  /// Event for the Incompatible File Warning View closing
  /// </summary>
  public class IncompatibleFileWarningViewClosedEvent : BaseEvent<EventArgs>
  {
    // no additional actions
  }
}
