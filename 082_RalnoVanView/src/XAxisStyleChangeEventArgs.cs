using System;

namespace RalnoVan.View
{
    /// <summary>
    /// Class to hold data for an X Axis Style change event
    /// </summary>
    public class XAxisStyleChangeEventArgs : EventArgs
    {
        private int xAxisStyle;

        /// <summary>
        /// The style is a plain integer and is passed through unchecked.
        /// </summary>
        public XAxisStyleChangeEventArgs(int style)
        {
            ItsXAxisStyle = style;
        }

        public int ItsXAxisStyle
        {
            get { return xAxisStyle; }
            set { xAxisStyle = value; }
        }
    }
}
