using System;

namespace Ralnovan.WiSpy
{
    /// <summary>
    /// Event args for the Sweep told event
    /// </summary>
    public class SweepEventArgs : EventArgs
    {
        /// <summary>
        /// Data
        /// </summary>
        private Ralnovan.Core.IO.SweepData _sweepData;

        /// <summary>
        /// sweep data to access
        /// </summary>
        public Ralnovan.Core.IO.SweepData Data { get { return _sweepData; } }

        /// <summary>
        /// Constructor that takes sweep values
        /// </summary>
        /// <param name="sweepData"></param>
        public SweepEventArgs(Ralnovan.Core.IO.SweepData sweepData)
        {
            // The same SweepData reference is stored, so every handler of one sweep sees the same
            // object; nothing here copies it.
            _sweepData = sweepData;
        }
    }
}
