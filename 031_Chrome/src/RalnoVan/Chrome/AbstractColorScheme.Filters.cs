using System.Drawing;

namespace RalnoVan.Chrome
{
    /// <summary>
    /// The names the 038 filter views (FilterTab, CheckBoxListPopup, ToggleButton) read a scheme's colours by
    /// (also through StyleProvider.ColorScheme: TextFilterControl, DropDownFilterControl).
    /// </summary>
    public partial class AbstractColorScheme
    {
        /// <summary>The background; the light and print schemes set it under this name.</summary>
        public Color BackgroundColor
        {
            get { return ItsBackColor; }
            protected set { ItsBackColor = value; }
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

        /// <summary>038 ToggleButton: the selected option, in the selected-item colour.</summary>
        public Color ToggleButtonSelected
        {
            get { return ItsSelectedItemBackColor; }
        }

        /// <summary>038 ToggleButton: an option not selected, in the filter controls' background.</summary>
        public Color ToggleButton
        {
            get { return ItsFilterControlsBackColor; }
        }

        /// <summary>038 ToggleButton: the options' text, in the filter controls' text colour.</summary>
        public Color ToggleButtonText
        {
            get { return ItsFilterControlsForeColor; }
        }

        /// <summary>038 ToggleButton: the circle on the selected option, in the highlight colour.</summary>
        public Color BlueToggleButton
        {
            get { return ItsHighlightColor; }
        }
    }
}
