/*
 * Abstracts a timer with Start, Stop, a settable Interval and a Tick event.
 */
using System;


namespace RalnoVan.Infrastructure.Interfaces
{
    public interface IDispatcherTimer
    {
        void Start();
        void Stop();
        TimeSpan Interval { get; set; }

        event EventHandler Tick;
    }
}
