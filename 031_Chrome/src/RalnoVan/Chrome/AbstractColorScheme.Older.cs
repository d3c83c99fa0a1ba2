using System.Drawing;

namespace RalnoVan.Chrome
{
    /// <summary>
    /// The button and plot colours the light and print schemes (LightColorScheme, PrintColorScheme) set
    /// by their older names.
    /// </summary>
    public partial class AbstractColorScheme
    {
        public Color ButtonColor { get; protected set; }

        public Color ButtonSelectedColor { get; protected set; }

        public Color ButtonOutlineColor { get; protected set; }

        public Color SpectralGaugeDotColor { get; protected set; }

        public Color SpectralPlotLabelsXColor { get; protected set; }

        public Color SpectralPlotLabelsYColor { get; protected set; }

        public Color SpectralPlotBackground { get; protected set; }

        public Color SpectralPlotBackground2 { get; protected set; }

        public Color SpectralPlotLines { get; protected set; }

        public Color SpectralPlotFloodLevel { get; protected set; }

        public Color SpectralPlotBorder { get; protected set; }

        public Color SpectralPlotAlarmLine { get; protected set; }

        public Color SpectralPlotNoiseLineColor { get; protected set; }

        public Color SpectralPlotGridLinesColor { get; protected set; }

        public Color SpectralPlotGridLinesDottedColor { get; protected set; }

        public Color SpectralPlotVisiblePeakDotcolor { get; protected set; }

        public Color SpectralPlotFervorSelectAdapterBG { get; protected set; }

        public Color SpectralPlotFervorSelectAdapterFont { get; protected set; }

        public Color SpectralPlotExportPlotMenuSelectedBg { get; protected set; }

        public Color SpectralPlotExportPlotMenuSelectedFont { get; protected set; }

        public Color SpectralPlotMouseoverTimeValueColor { get; protected set; }

        public Color SpectralPlotMouseoverTimeBGColor { get; protected set; }

        public Color SpectralPlotMouseoverFreqValueColor { get; protected set; }

        public Color SpectralPlotMouseoverFreqBGColor { get; protected set; }

        public Color SpectralPlotMouseoverMagBGColor { get; protected set; }

        public Color SpectralPlotMouseoverMagFontColor { get; protected set; }

        public Color SpectralPlotIsarithmicLineColor { get; protected set; }

        public Color SpectralPlotPersonalitySelectColor { get; protected set; }

        public Color TimePlotMaxExtremity { get; protected set; }

        public Color TimePlotExportPlotMenuSelectedBg { get; protected set; }

        public Color TimePlotExportPlotMenuSelectedFont { get; protected set; }
    }
}
