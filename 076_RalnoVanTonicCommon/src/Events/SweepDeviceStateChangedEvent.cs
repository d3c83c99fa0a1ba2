using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Tonic.Common.Events
{
  /// <summary>
  /// Event to signal that the state of the sweep device has been changed (likely a different model has been passed to the app)
  /// </summary>
  public class SweepDeviceStateChangedEvent : BaseEvent<bool>
  {
    // no further actions
  }
}
