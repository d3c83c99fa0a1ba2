/*
 * Payload for download events: speed in kilobits per second and progress as a percentage from 0 to
 * 100.
 */
using System;

namespace RalnoVan.Throughput.Models
{
    public class DownloadTestEventArgs : EventArgs
    {
        public double ItsSpeedResult { get; set; }
        public double ItsProgress { get; set; }

        public DownloadTestEventArgs(double result, double progress)
        {
            ItsSpeedResult = result;
            ItsProgress = progress;
        }
    }
}
