/*
 * Carries a start and a stop frequency index as event data; both are set once in the constructor
 * and can only be read afterwards, since the setters are private.
 */
using System;

namespace RalnoVan.View
{
    public sealed class StartStopIndicesEventArgs : EventArgs
    {
        private int myStartFreqIndex;
        private int myStopFreqIndex;

        /// <summary>
        /// Stores both indices unchecked, so a start above the stop or negative values reach
        /// handlers unchanged.
        /// </summary>
        public StartStopIndicesEventArgs(int startFreqIndex, int stopFreqIndex)
        {
            this.MyStartFreqIndex = startFreqIndex;
            this.MyStopFreqIndex = stopFreqIndex;
        }

        public int MyStartFreqIndex
        {
            get
            {
                return myStartFreqIndex;
            }
            private set
            {
                myStartFreqIndex = value;
            }
        }

        public int MyStopFreqIndex
        {
            get
            {
                return myStopFreqIndex;
            }
            private set
            {
                myStopFreqIndex = value;
            }
        }

    }
}
