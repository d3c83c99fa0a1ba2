/*
 * Session state: a per-instance queue of pending data points and opt-in flag, plus a batch sink
 * and application id shared by all instances.
 */
using System;
using System.Collections.Generic;
using App.Loading;
using RalnoVan.Leanalytics.DataPoints;
using RalnoVan.Leanalytics.Interfaces;

namespace RalnoVan.Leanalytics
{
    public sealed partial class Session : ISession
    {
        private static IBatchSink batchSink;

        private static Guid applicationId;

        private Queue<LeanalyticsDataPoint> pendingDataPoints;

        private bool optedIn;
    }
}
