using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Tonic.Common.Events
{
  /// <summary>
  /// Event for restarting the app to get things as they were when an invalid device was on the device.
  /// </summary>
  public class RestartAppEvent : BaseEvent<bool>
  {
    // no further actions
  }
}
