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

        /// <summary>The name 038 ToggleTextFilterControl uses for PanelScheme.</summary>
        public PanelColors CurrentColorScheme
        {
            get { return PanelScheme; }
        }

        /// <summary>The display scheme (038 FilterTab and CheckBoxListPopup).</summary>
        public AbstractColorScheme DefaultColorScheme
        {
            get { return ItsDisplayColorScheme; }
        }

        /// <summary>The display scheme (038 ToggleButton reads its toggle colours from it).</summary>
        public AbstractColorScheme ChromeColors
        {
            get { return ItsDisplayColorScheme; }
        }

        /// <summary>The display scheme's text colour (038 CheckBoxFilterControl).</summary>
        public Color PrimaryTextColor
        {
            get { return ItsDisplayColorScheme.ItsForeColor; }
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
