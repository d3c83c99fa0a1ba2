/*
 * Event data carrying a start and a stop frequency index, both set only in the constructor and
 * read-only outside it.
 */
using System;

namespace RalnoVan.View
{
    public class StartStopIndicesEventArgs : EventArgs
    {
        public StartStopIndicesEventArgs(int startFreqIndex, int stopFreqIndex)
            : base()
        {
            ItsStartFreqIndex = startFreqIndex;
            ItsStopFreqIndex = stopFreqIndex;
        }
        public int ItsStartFreqIndex { get; private set; }
        public int ItsStopFreqIndex { get; private set; }
    }
}
