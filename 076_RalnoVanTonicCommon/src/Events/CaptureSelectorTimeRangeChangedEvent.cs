using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Tonic.Common.Events
{
  /// <summary>
  /// Indicator to the UI that the start and end time range being viewed has been changed
  /// and that appropriately the UI needs to change next.
  /// </summary>
  public class CaptureSelectorTimeRangeChangedEvent : BaseEvent<CaptureSelectorTimeRangeChangedEventArgs>
  {
    // no further actions
  }
}
