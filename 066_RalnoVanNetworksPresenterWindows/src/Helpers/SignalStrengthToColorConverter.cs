/*
 * A value converter with four signal-strength colors, great, good, medium and low. Their defaults
 * come from ColorThemer by theme color name, and each color has a read-write property so callers
 * can replace it on a given converter.
 */
using System.Windows.Data;
using System.Windows.Media;
using RalnoVan.WiFi;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    public partial class SignalStrengthToColorConverter : IValueConverter
    {
        /// <summary>
        /// These initializers run each time a converter is built, so every instance asks
        /// ColorThemer for its own defaults, and reassigning one instance's colors does not change
        /// the others.
        /// </summary>
        private Color greatSignalColor = ColorThemer.GetColorByName(ColorNameEnum.Spinach1);
        private Color goodSignalColor = ColorThemer.GetColorByName(ColorNameEnum.Spinach2);
        private Color medSignalColor = ColorThemer.GetColorByName(ColorNameEnum.Orange);
        private Color lowSignalColor = ColorThemer.GetColorByName(ColorNameEnum.Red3);

        /// <summary>
        /// These four setters store the given color as it is, with no checks.
        /// </summary>
        public Color ItsGreatSignalColor
        {
            get { return greatSignalColor; }
            set { greatSignalColor = value; }
        }

        public Color ItsGoodSignalColor
        {
            get { return goodSignalColor; }
            set { goodSignalColor = value; }
        }

        public Color ItsMedSignalColor
        {
            get { return medSignalColor; }
            set { medSignalColor = value; }
        }

        public Color ItsLowSignalColor
        {
            get { return lowSignalColor; }
            set { lowSignalColor = value; }
        }
    }
}
