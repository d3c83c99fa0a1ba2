using System;
using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
    public partial class XAxisOverTimeDrawableData
    {
        /// <summary>
        /// Label colour the caller asked for; null takes black (or the theme brush, when the
        /// application defines one).
        /// </summary>
        private readonly Color? labelColor;

        /// <summary>
        /// The older form: unscaled (factor 1), with the labels in the given colour.
        /// </summary>
        public XAxisOverTimeDrawableData(TimeSpan xTimeSpan, DateTime endTime, Color labelColor)
            : this(xTimeSpan, endTime, 1f)
        {
            this.labelColor = labelColor;
        }
    }
}
