/*
 * Sets a fixed color set for the print scheme, with a white background and buttons, and with its
 * default line colors given in code. Unlike the settings-backed scheme, its three line-color
 * properties only store to the inherited fields. Nothing here reads or writes application
 * settings, so changes last only for the life of the object.
 */
using System.Drawing;

namespace RalnoVan.Chrome
{
    public class PrintColorScheme : AbstractColorScheme
    {
        /// <summary>
        /// Plain get and set over the inherited field, with nothing persisted, so the constructor
        /// is the only source of a starting value.
        /// </summary>
        public override Color ItsDefaultAverageLineColor
        {
            get { return _defaultAverageLineColor; }
            set { _defaultAverageLineColor = value; }
        }

        public override Color ItsDefaultCurrentLineColor
        {
            get { return _defaultCurrentLineColor; }
            set { _defaultCurrentLineColor = value; }
        }

        public override Color ItsDefaultMaxLineColor
        {
            get { return _defaultMaxLineColor; }
            set { _defaultMaxLineColor = value; }
        }

        public PrintColorScheme()
        {
            BackgroundColor = Color.White;
            // Takes a copy of the white background because Color is a value type, so the buttons
            // stay white even if BackgroundColor later changes.
            ButtonColor = BackgroundColor;
            ButtonSelectedColor = Color.FromArgb(210, 210, 210);
            ButtonOutlineColor = Color.FromArgb(230, 230, 230);
            SpectralGaugeDotColor = Color.Black;

            SpectralPlotLabelsXColor = Color.FromArgb(32, 32, 32);
            SpectralPlotLabelsYColor = Color.FromArgb(160, 160, 160);
            SpectralPlotBackground = Color.FromArgb(50, 50, 50);
            // Both plot background colors hold the same dark gray.
            SpectralPlotBackground2 = SpectralPlotBackground;
            SpectralPlotLines = Color.White;
            SpectralPlotBorder = Color.Gray;
            SpectralPlotAlarmLine = Color.Red;
            SpectralPlotNoiseLineColor = IntensityHelper.MakeAlpha(70, 155, 155, 155);
            SpectralPlotGridLinesDottedColor = Color.White;
            SpectralPlotVisiblePeakDotcolor = Color.FromArgb(200, 200, 200);
            SpectralPlotFervorSelectAdapterBG = Color.FromArgb(193, 165, 31);
            SpectralPlotFervorSelectAdapterFont = Color.FromArgb(53, 155, 66);
            SpectralPlotExportPlotMenuSelectedBg = Color.White;
            SpectralPlotExportPlotMenuSelectedFont = Color.FromArgb(10, 10, 10);

            SpectralPlotMouseoverTimeValueColor = Color.FromArgb(150, 150, 150);
            SpectralPlotMouseoverTimeBGColor = Color.FromArgb(224, 224, 224);

            SpectralPlotMouseoverFreqValueColor = Color.FromArgb(110, 110, 110);
            SpectralPlotMouseoverFreqBGColor = IntensityHelper.MakeAlpha(200, 0, 0, 0);

            SpectralPlotMouseoverMagBGColor = Color.FromArgb(210, 107, 26);
            SpectralPlotMouseoverMagFontColor = Color.White;

            SpectralPlotIsarithmicLineColor = IntensityHelper.MakeAlpha(100, 240, 240, 240);
            SpectralPlotPersonalitySelectColor = IntensityHelper.MakeAlpha(200, 180, 180, 180);

            TimePlotMaxExtremity = Color.FromArgb(150, 150, 150);
            TimePlotExportPlotMenuSelectedBg = IntensityColorGradient.Red;
            TimePlotExportPlotMenuSelectedFont = IntensityHelper.MakeAlpha(100, 140, 170, 220);

            // Set last, through the plain setters, so these fixed values are the defaults each
            // time this scheme is built.
            ItsDefaultCurrentLineColor = Color.FromArgb(100, 100, 100);
            ItsDefaultAverageLineColor = Color.FromArgb(229, 198, 45);
            ItsDefaultMaxLineColor = Color.FromArgb(200, 200, 200);
        }
    }
}
