using RalnoVan.Core.IO;

namespace RalnoVan.WiSpy
{
    /// <summary>
    /// Provides a queue for storing sweeps
    /// </summary>
    public class SweepQueue
    {
        #region PRIVATE MEMBERS
        
        private System.Collections.Generic.Queue<RalnoVan.Core.IO.SweepData> _queue = new System.Collections.Generic.Queue<RalnoVan.Core.IO.SweepData>();

        #endregion

        /// <summary>
        /// Adds a sweep to the end of the queue
        /// </summary>
        /// <param name="sweepData">SweepData to store on the queue.</param>
        public void Enqueue(RalnoVan.Core.IO.SweepData sweepData)
        {
            // Producer and consumer can run on different threads, so every access takes the same
            // lock.
            lock (this)
            {
                _queue.Enqueue(sweepData);
            }
        }

        /// <summary>
        /// Removes and **returns** a sweep from the start of the queue
        /// </summary>
        /// <returns>Sweep from the start of the queue; null if the queue is empty.</returns>
        public RalnoVan.Core.IO.SweepData Dequeue()
        {
            lock (this)
            {
                if (_queue.Count > 0)
                {
                    return _queue.Dequeue();
                }
            }

            // Null means empty, so callers can poll without catching an exception.
            return null;
        }
    }
}
