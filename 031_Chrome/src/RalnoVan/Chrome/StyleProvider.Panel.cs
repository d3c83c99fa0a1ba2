using System.Drawing;

namespace RalnoVan.Chrome
{
    public partial class StyleProvider
    {
        /// <summary>
        /// Colours of a filter panel (038 ChannelBandFilterControl), read from the display colour
        /// scheme's filter-control colours each time it is asked for.
        /// </summary>
        public PanelColors PanelScheme
        {
            get
            {
                return new PanelColors(ItsDisplayColorScheme.ItsFilterControlsForeColor,
                    ItsDisplayColorScheme.ItsFilterControlsBackColor);
            }
        }

        public sealed class PanelColors
        {
            public PanelColors(Color foregroundColor, Color backgroundColor)
            {
                ForegroundColor = foregroundColor;
                BackgroundColor = backgroundColor;
            }

            public Color ForegroundColor { get; private set; }

            public Color BackgroundColor { get; private set; }
        }
    }
}
