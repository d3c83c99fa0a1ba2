/*
 * Publishes a SweepDeviceSessionSplitEvent from a timer that RegisterAutoSplitTrigger starts or
 * stops, with a one-second debounce between ticks.
 */
using System;
using System.Threading;
using RalnoVan.Infrastructure.Events;
using RalnoVan.SweepDeviceBase.Events;

namespace RalnoVan.SweepDeviceBase.Services
{
    public class SweepDeviceSessionSplitService 
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly TimeSpan _debounceTime = new TimeSpan(0, 0, 1);
        private DateTime _lastUpdate;
        private readonly Timer _triggerTimer;
        public SweepDeviceSessionSplitService(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _triggerTimer = new Timer(Trigger_Timer_Elapsed);
            // Starts stopped: -1 for due time and period means no callback until
            // RegisterAutoSplitTrigger enables it.
            _triggerTimer.Change(-1, -1);
            // A tick within one second of construction is skipped.
            _lastUpdate = DateTime.Now + _debounceTime;
        }
        public void RegisterAutoSplitTrigger(bool enableTrigger, int msToFirstTrigger, int msInterval)
        {
            // Setting both values to -1 stops the timer.
            if (!enableTrigger)
                msToFirstTrigger = msInterval = -1;

            _triggerTimer.Change(msToFirstTrigger, msInterval);
        }
        private void Trigger_Timer_Elapsed(object state)
        {
            var lastUpdate = _lastUpdate;
            // Every tick pushes the limit one second ahead, so with 500 ms ticks, a tick at t sets
            // t+1s, t+0.5s is skipped and sets t+1.5s, and nothing ever publishes.
            _lastUpdate = DateTime.Now + _debounceTime;

            if (lastUpdate <= DateTime.Now)
                _eventAggregator.GetEvent<SweepDeviceSessionSplitEvent>().Publish(EventArgs.Empty);
        }
    }
}
