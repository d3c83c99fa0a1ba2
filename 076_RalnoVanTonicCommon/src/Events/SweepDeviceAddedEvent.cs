using RalnoVan.Infrastructure.Events;
using RalnoVan.WiSpy.Interfaces;

namespace RalnoVan.Tonic.Common.Events
{
  /// <summary>
  /// Event for notifying the app that a sweep device has been added
  /// </summary>
  public class SweepDeviceAddedEvent : BaseEvent<ISweepDevice>
  {
    // no further actions
  }
}
