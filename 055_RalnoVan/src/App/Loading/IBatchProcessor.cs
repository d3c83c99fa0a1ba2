/*
 * Contract over a batch of data points: a CanProcess test and a Process action.
 */
using System.Collections.Generic;
using RalnoVan.Leanalytics.DataPoints;

namespace App.Loading
{
    internal interface IBatchProcessor
    {
        bool CanProcess(IEnumerable<LeanalyticsDataPoint> dataPoints);

        void Process(IEnumerable<LeanalyticsDataPoint> dataPoints);
    }
}
