/*
 * Carries a head time, a tail time and a time span to event handlers, all set only through the
 * constructor.
 */
using System;

namespace RalnoVan.Controller
{
  public class DataWindowTimeSpanEventArgs : EventArgs
  {
    private DateTime headTime;
    private DateTime tailTime;
    private TimeSpan timeSpan;

    /// <summary>
    /// The three values are stored as given; nothing checks that the span matches the distance
    /// between head and tail.
    /// </summary>
    public DataWindowTimeSpanEventArgs(DateTime head, DateTime tail, TimeSpan span)
    {
      this.ItsHeadTime = head;
      this.ItsTailTime = tail;
      this.ItsTimeSpan = span;
    }

    public DateTime ItsHeadTime
    {
      get { return this.headTime; }
      private set { this.headTime = value; }
    }

    public DateTime ItsTailTime
    {
      get { return this.tailTime; }
      private set { this.tailTime = value; }
    }

    public TimeSpan ItsTimeSpan
    {
      get { return this.timeSpan; }
      private set { this.timeSpan = value; }
    }
  }
}
