/*
 * Disposable session contract that queues data points and tracks an opt-in flag.
 */
using System;
using RalnoVan.Leanalytics.DataPoints;

namespace RalnoVan.Leanalytics.Interfaces
{
    public interface ISession : IDisposable
    {
        void QueueDataPoint(LeanalyticsDataPoint leanalyticsDataPoint);

        void OptIn(bool optInValue);

        bool IsOptedIn();
    }
}
