/*
 * Contract for handing a batch of data points on through Submit.
 */
using System.Collections.Generic;
using RalnoVan.Leanalytics.DataPoints;

namespace App.Loading
{
    internal interface IBatchSink
    {
        void Submit(IEnumerable<LeanalyticsDataPoint> dataPoints);
    }
}
