/*
 * Immutable event payload holding the start and end of a viewed time range, set once by the
 * constructor and read through get-only properties.
 */
using System;

namespace RalnoVan.Tonic.Common.Events
{
  public class CaptureSelectorTimeRangeChangedEventArgs : EventArgs
  {
    public DateTime ItsStartTime { get { return start; } }
    public DateTime ItsEndTime { get { return end; } }

    private readonly DateTime start;
    private readonly DateTime end;

    public CaptureSelectorTimeRangeChangedEventArgs(DateTime startDateTime, DateTime endDateTime)
    {
      start = startDateTime;
      end = endDateTime;
    }
  }
}
