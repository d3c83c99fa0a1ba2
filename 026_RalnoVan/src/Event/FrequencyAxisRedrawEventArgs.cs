using System;
using RalnoVan.Enum;

namespace RalnoVan.Event
{
    /// <summary>
    /// Asks the frequency axes to redraw, in a new axis style or over a new frequency range.
    /// </summary>
    public class FrequencyAxisRedrawEventArgs : EventArgs
    {
        public XAxisStyles Style { get; set; }

        /// <summary>
        /// The main form's name for Style.
        /// </summary>
        public XAxisStyles XAxisStyle
        {
            get { return Style; }
            set { Style = value; }
        }

        public FrequencyRangeEventArgs FrequencyRange { get; set; }
    }
}
