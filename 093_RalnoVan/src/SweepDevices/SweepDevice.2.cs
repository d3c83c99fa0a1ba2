/*
 * Drains queued sweep data and raises SweepDataUpdated once per item, waiting for each item's
 * publishing slot first.
 */
using RalnoVan.WiSpy.Interfaces;
using RalnoVan.WiSpy.Models;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;

namespace SweepDevices
{
    internal sealed partial class SweepDevice
    {
        private async void _PublishDataEvents(BlockingCollection<SweepDataEventArgs> sweepDataEventArgs)
        {
            // The consuming enumeration removes items as it yields them, blocks while the
            // collection is empty, and ends only once the collection is marked complete and
            // drained.
            foreach (var singleSweepDataArgs in sweepDataEventArgs.GetConsumingEnumerable())
            {
                await singleSweepDataArgs.Published.WaitForNextPublishingSlot();
                if (this.SweepDataUpdated != null)
                {
                    try
                    {
                        this.SweepDataUpdated(this, new EventPayload<ISweepDevice>(this, singleSweepDataArgs));
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine("Exception in SweepDataUpdated eventhandler: " + ex.ToString());
                    }
                }
            }
        }
    }
}
