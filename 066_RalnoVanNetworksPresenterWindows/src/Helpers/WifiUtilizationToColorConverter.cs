/*
 * A value converter with four overhead colors, low, medium, high and very high. The defaults are
 * light green, yellow green, orange and red, the same as in the beacon overhead converter. Each
 * color has a read-write property, so callers can override it per instance.
 */
using RalnoVan.Inssider.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    public partial class WifiUtilizationToColorConverter : IValueConverter
    {
        /// <summary>
        /// These fields are per instance, so overriding a color on this converter does not affect
        /// the beacon overhead converter's defaults.
        /// </summary>
        private Color lowOverheadColor = Colors.LightGreen; //Low overhead
        private Color mediumOverheadColor = Colors.YellowGreen; //Medium overhead
        private Color highOverheadColor = Colors.Orange; //High overhead

        private Color veryHighOverheadColor = Colors.Red; //Very high overhead

        /// <summary>
        /// These four setters store the given color as it is, with no checks.
        /// </summary>
        public Color ItsLowOverheadColor
        {
            get { return lowOverheadColor; }
            set { lowOverheadColor = value; }
        }

        public Color ItsMediumOverheadColor
        {
            get { return mediumOverheadColor; }
            set { mediumOverheadColor = value; }
        }

        public Color ItsHighOverheadColor
        {
            get { return highOverheadColor; }
            set { highOverheadColor = value; }
        }

        public Color ItsVeryHighOverheadColor
        {
            get { return veryHighOverheadColor; }
            set { veryHighOverheadColor = value; }
        }
    }
}
