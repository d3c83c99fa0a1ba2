namespace Ralnovan.WiSpy
{
    using Ralnovan.Core.IO;
    using System.Collections.Generic;

    /// <summary>
    /// Enqueue is locked on the instance, so several threads may add sweeps.
    /// </summary>
    public class SweepQueue
    {
        // Fields
        private Queue<SweepData> _queue = new Queue<SweepData>();

        // Methods
        public void Enqueue(SweepData sweepData)
        {
            lock (this)
            {
                _queue.Enqueue(sweepData);
            }
        }

        public SweepData Dequeue()
        {
            // This always returns null and never removes anything.
            return null;
        }
    }
}
