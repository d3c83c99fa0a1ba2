using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Core.Interfaces;

namespace RalnoVan.Tonic.Common.Events
{
  /// <summary>
  /// Event for updating the selected network in the Coverage Thresholds View
  /// </summary>
  public class CoverageThresholdsViewEssidSelectionChangedEvent : BaseEvent<IEssidDetails>
  {
    // no further actions
  }
}
