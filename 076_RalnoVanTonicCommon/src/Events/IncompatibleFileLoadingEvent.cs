using RalnoVan.Infrastructure.Events;
using System;

namespace RalnoVan.Tonic.Common.Events
{
  /// <summary>
  /// Event for noting an incompatible file is loading
  /// </summary>
  public class IncompatibleFileLoadingEvent : BaseEvent<EventArgs>
  {
    // no additional actions
  }
}
