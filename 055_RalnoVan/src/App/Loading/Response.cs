/*
 * Declares the uploader contract: one method sends a batch and returns an UploadResult, and the
 * other queues a batch and returns nothing.
 */
namespace App.Loading
{
    using System.Collections.Generic;
    using System.Net;
    using RalnoVan.Leanalytics.DataPoints;

    internal interface IDataPointUploader
    {
        UploadResult SendBatch(IEnumerable<LeanalyticsDataPoint> dataPoints);

        void QueueBatch(IEnumerable<LeanalyticsDataPoint> dataPoints);
    }

    /// <summary>
    /// Holds the first status, how many retries were made, and the final status of one upload.
    /// </summary>
    internal struct UploadResult
    {
        private const int UnsetValue = -1;

        public HttpStatusCode InitialStatus;

        public int RetryCount;

        public HttpStatusCode FinalStatus;
    }
}
