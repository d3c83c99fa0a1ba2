namespace RalnoVan.Controller
{
    using System.Collections.Generic;

    /// <summary>
    /// Keeps the channel table's frequency span; the table is marked outdated whenever the span
    /// changes (or when a density update says so), so that it is rebuilt on its next draw.
    /// </summary>
    public class ChannelTableController
    {
        private double itsStartFrequency;
        private double itsStopFrequency;

        public bool ItsTableDataOutdated { get; set; }

        /// <summary>
        /// The table's channels, whose powers and grade the active density controller recalculates
        /// </summary>
        public List<ChanChannel> ItsChannels { get; } = new List<ChanChannel>();

        /// <summary>
        /// Takes the active session's span; an unchanged span leaves the table as it is.
        /// </summary>
        public void Update(double startFrequency, double stopFrequency)
        {
            if (startFrequency == itsStartFrequency && stopFrequency == itsStopFrequency)
                return;

            itsStartFrequency = startFrequency;
            itsStopFrequency = stopFrequency;
            ItsTableDataOutdated = true;
        }
    }
}
