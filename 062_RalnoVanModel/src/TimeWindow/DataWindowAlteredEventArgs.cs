/*
 * Carries the window's span and the session tag that DataWindow sends when the window is moved,
 * resized or reconfigured.
 */
using System;

namespace RalnoVan.Model.TimeWindow
{
    public class DataWindowAlteredEventArgs : EventArgs
    {
        private TimeSpan mvItsTimeSpan;
        private int mvItsSessionTag;

        public DataWindowAlteredEventArgs(TimeSpan time, int tag)
        {
            mvItsTimeSpan = time;
            ItsSessionTag = tag;
        }

        public int ItsSessionTag{get{return mvItsSessionTag;}set{mvItsSessionTag = value;}}
        public TimeSpan ItsTimeSpan { get { return mvItsTimeSpan; } }
    }
}
