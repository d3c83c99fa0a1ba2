/*
 * Batches data points for an IDataPointUploader, and owns a cancellation source and two fixed
 * intervals.
 */
namespace App.Loading
{
    using System.Threading;

    using RalnoVan.Leanalytics.DataPoints;

    using Newtonsoft.Json;

    internal partial class UploadBatcher : IBatchProcessor
    {
        /// <summary>
        /// At 500, ShortInterval is eighty times smaller than LongInterval's 40000.
        /// </summary>
        private const int ShortInterval = 500;

        private const int LongInterval = 40000;

        private readonly CancellationTokenSource cancellation;

        private readonly IDataPointUploader uploader;
    }
}
