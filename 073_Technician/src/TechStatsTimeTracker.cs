/*
 * Tracks when a test began and renders its span as the start time to the current time, both in
 * long time format.
 */
using RalnoVan.Technician.Interfaces;
using System;
using System.ComponentModel.Composition;

[Export(typeof(ITechStatsTimeTracker))]
class TechStatsTimeTracker : ITechStatsTimeTracker
{
  public virtual DateTime ItsStartTime { get; protected set; }

  public virtual DateTime ItsEndTime
  {
    get { return DateTime.Now; }
  }

  public DateTime Start()
  {
    // Only the first Start sets the time; later calls return the same value.
    if (ItsStartTime == default(DateTime))
    {
      ItsStartTime = DateTime.Now;
    }

    return ItsStartTime;
  }

  public override string ToString()
  {
    return $"{ItsStartTime.ToLongTimeString()} - {ItsEndTime.ToLongTimeString()}";
  }
}
