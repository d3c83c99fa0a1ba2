/*
 * Payload for upload events, pairing a speed result with a progress value.
 */
using System;

namespace RalnoVan.Throughput.Models
{
    public class UploadTestEventArgs : EventArgs
    {
        public double ItsSpeedResult { get; set; }
        public double ItsProgress { get; set; }

        public UploadTestEventArgs(double result, double progress)
        {
            ItsSpeedResult = result;
            ItsProgress = progress;
        }
    }
}
