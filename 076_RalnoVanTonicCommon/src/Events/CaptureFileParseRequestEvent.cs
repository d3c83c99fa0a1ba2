using RalnoVan.Infrastructure.Events;

namespace RalnoVan.Tonic.Common.Events
{
  /// <summary>
  /// Event to request loading and reading of the wsx
  /// </summary>
  public class CaptureFileParseRequestEvent : BaseEvent<CaptureFileParseRequestEventArgs>
  {
    // no further actions
  }
}
