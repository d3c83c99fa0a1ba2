namespace RalnoVan.Controller
{
    /// <summary>
    /// A row of the spectrum channel table: a channel's frequency span and the powers and grade the
    /// ChannelSpectrumDataCalculator fills in from the active session's density data.
    /// </summary>
    public class ChanChannel
    {
        public ChanChannel(float minFreqMhz, float maxFreqMhz)
        {
            ItsMinFreqMhz = minFreqMhz;
            ItsMaxFreqMhz = maxFreqMhz;
        }

        public float ItsMinFreqMhz { get; private set; }

        public float ItsMaxFreqMhz { get; private set; }

        /// <summary>
        /// How free the channel is, 0 (busy) to 100 (clear)
        /// </summary>
        public float ItsGrade { get; set; }

        public float ItsNoiseFloorDbm { get; set; }

        public float ItsMaxDbm { get; set; }

        public float ItsCurrentDbm { get; set; }

        public float ItsAverageDbm { get; set; }
    }
}
