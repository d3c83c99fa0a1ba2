namespace App.Loading
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    using RalnoVan.Leanalytics.DataPoints;

    /// <summary>
    /// Hands each batch it accepts to its uploader's queue; it accepts a batch that holds a data point until it is
    /// cancelled.
    /// </summary>
    internal partial class UploadBatcher
    {
        internal UploadBatcher(IDataPointUploader uploader)
        {
            this.uploader = uploader;
            cancellation = new CancellationTokenSource();
        }

        public bool CanProcess(IEnumerable<LeanalyticsDataPoint> dataPoints)
        {
            return !cancellation.IsCancellationRequested && dataPoints != null && dataPoints.Any();
        }

        public void Process(IEnumerable<LeanalyticsDataPoint> dataPoints)
        {
            uploader.QueueBatch(dataPoints);
        }
    }
}
