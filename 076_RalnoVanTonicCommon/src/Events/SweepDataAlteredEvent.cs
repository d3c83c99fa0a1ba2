using RalnoVan.Infrastructure.Events;
using RalnoVan.Tonic.Common.Models;


namespace RalnoVan.Tonic.Common.Events
{
  /// <summary>
  /// Event to alert that the sweep data has changed.
  /// </summary>
  public class SweepDataAlteredEvent : BaseEvent<SweepDataAlteredEventArgs<SweepDataElement>>
  {
    // no further action
  }
}
