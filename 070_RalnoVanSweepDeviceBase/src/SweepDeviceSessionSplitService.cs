using RalnoVan.Infrastructure.Events;
using System;
using System.Threading;

namespace RalnoVan.SweepDeviceBase
{
    /// <summary>
    /// Splits sessions on a fixed time span, timed by the threading timer from _sessionStart.
    /// </summary>
    public class SweepDeviceSessionSplitService
    {
        private readonly TimeSpan _splitTimeSpan;
        private readonly IEventAggregator _eventAggregator;
        private readonly Timer _sessionTimer;
        private DateTime _sessionStart;
    }
}
