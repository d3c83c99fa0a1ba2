using System.Collections.Generic;
using RalnoVan.Leanalytics.DataPoints;

namespace RalnoVan.Leanalytics
{
    public sealed partial class Session
    {
        /// <summary>
        /// A session for the given product, opted in or not until OptIn says otherwise.
        /// </summary>
        public Session(string productId, bool optedIn)
        {
            ItsProductId = productId;
            this.optedIn = optedIn;
            pendingDataPoints = new Queue<LeanalyticsDataPoint>();
        }

        public string ItsProductId { get; private set; }

        public void OptIn(bool optInValue)
        {
            optedIn = optInValue;
        }

        public bool IsOptedIn()
        {
            return optedIn;
        }

        /// <summary>
        /// Keeps the data point for the sink only while the user is opted in.
        /// </summary>
        public void QueueDataPoint(LeanalyticsDataPoint leanalyticsDataPoint)
        {
            if (optedIn)
            {
                pendingDataPoints.Enqueue(leanalyticsDataPoint);
            }
        }

        /// <summary>
        /// Hands what is pending to the sink, when one is set, and drops it.
        /// </summary>
        public void Dispose()
        {
            if (batchSink != null && pendingDataPoints.Count > 0)
            {
                batchSink.Submit(pendingDataPoints.ToArray());
            }
            pendingDataPoints.Clear();
        }
    }
}
