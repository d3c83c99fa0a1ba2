using System.Drawing;

namespace RalnoVan.Chrome
{
    /// <summary>
    /// The names the 038 filter views (FilterTab, CheckBoxListPopup) read a scheme's colours by
    /// (also through StyleProvider.ColorScheme: TextFilterControl, DropDownFilterControl).
    /// </summary>
    public partial class AbstractColorScheme
    {
        public Color BackgroundColor
        {
            get { return ItsBackColor; }
        }

        public Color ForegroundColor
        {
            get { return ItsForeColor; }
        }

        public Color Background
        {
            get { return ItsBackColor; }
        }

        public Color Foreground
        {
            get { return ItsForeColor; }
        }

        public Color TextColor
        {
            get { return ItsForeColor; }
        }

        /// <summary>The scheme's green (the high-signal colour): fill of an inclusive filter tab.</summary>
        public Color ProgressGreen6Color
        {
            get { return ItsSignalHighColor; }
        }

        /// <summary>The scheme's colour for what is inactive or unknown: fill of an exclusive filter tab.</summary>
        public Color UnknownColor
        {
            get { return ItsInactiveItemForeColor; }
        }
    }
}
