using RalnoVan.Tonic.Common.Interfaces;
using System;
using System.Collections.Generic;


namespace RalnoVan.Tonic.Common.Events
{
  /// <summary>
  /// Event to show changes in sweep data containing quantified number of additions and removals,  as well as data.
  /// </summary>
  public class SweepDataAlteredEventArgs<T> : EventArgs
  {
    public int ItsTotalSweepCount { get; set; }

    /// <summary>
    /// All members are settable and default to null, so the lists may be absent when a handler
    /// receives them.
    /// </summary>
    public List<T> ItsAddedData { get; set; }
    public List<T> ItsRemovedData { get; set; }

    public ISessionInfo ItsSessionInfo { get; set; }

    public SweepDataAlteredEventArgs()
    {
    }

    /// <summary>
    /// The sweeps added to and removed from a session's window, and the number it holds now (042
    /// TonicSweepDataWindowService).
    /// </summary>
    public SweepDataAlteredEventArgs(List<T> addedData, List<T> removedData, ISessionInfo sessionInfo, int totalSweepCount)
    {
      ItsAddedData = addedData;
      ItsRemovedData = removedData;
      ItsSessionInfo = sessionInfo;
      ItsTotalSweepCount = totalSweepCount;
    }
  }
}
