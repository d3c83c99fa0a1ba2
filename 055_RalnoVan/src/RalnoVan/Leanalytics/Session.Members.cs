using System;
using System.Collections.Generic;
using System.Linq;
using RalnoVan.Leanalytics.DataPoints;

namespace RalnoVan.Leanalytics
{
    /// <summary>
    /// The session's constructor and its ISession members, written from its fields and its caller (the macOS
    /// analytics logger makes it with its product id and false, then calls OptIn): data points are held only while
    /// the user has opted in, and go to the shared batch sink when one is set (no file sets one, so they stay held
    /// until the session ends).
    /// </summary>
    public sealed partial class Session
    {
        public Session(string productId, bool optIn)
        {
            Guid.TryParse(productId, out applicationId);
            pendingDataPoints = new Queue<LeanalyticsDataPoint>();
            optedIn = optIn;
        }

        public void QueueDataPoint(LeanalyticsDataPoint leanalyticsDataPoint)
        {
            if (!optedIn)
            {
                return;
            }

            pendingDataPoints.Enqueue(leanalyticsDataPoint);
            SubmitPendingDataPoints();
        }

        /// <summary>
        /// Opting out drops the data points held so far.
        /// </summary>
        public void OptIn(bool optInValue)
        {
            optedIn = optInValue;
            if (!optedIn)
            {
                pendingDataPoints.Clear();
            }
        }

        public bool IsOptedIn()
        {
            return optedIn;
        }

        public void Dispose()
        {
            SubmitPendingDataPoints();
            pendingDataPoints.Clear();
        }

        private void SubmitPendingDataPoints()
        {
            if (batchSink == null || pendingDataPoints.Count == 0)
            {
                return;
            }

            batchSink.Submit(pendingDataPoints.ToList());
            pendingDataPoints.Clear();
        }
    }
}
