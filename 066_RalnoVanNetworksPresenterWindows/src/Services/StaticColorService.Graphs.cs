using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Services
{
    /// <summary>
    /// What the graph drawables read besides the named colours: a brush of a colour, and the two
    /// waterfall colour steps (weakest to strongest) the waterfall picks between.
    /// </summary>
    public static partial class StaticColorService
    {
        /// <summary>
        /// Picks the signal-colour steps for the waterfall (true) or the three-colour
        /// low/medium/good steps (false).
        /// </summary>
        public static bool UseBastetColorsFlag { get; set; } = true;

        public static bool GetUseBastetColors()
        {
            return UseBastetColorsFlag;
        }

        public static Color[] ItsWaterfallColors =>
            new[] { ItsLowSignalColor, ItsDefaultWeakColor, ItsDefaultStrongColor, ItsGoodSignalColor, ItsGreatSignalColor };

        public static Color[] ItsNetStumblerColors =>
            new[] { ItsLowSignalColor, ItsMediumSignalColor, ItsGoodSignalColor };

        public static SolidColorBrush ColorBrushFromSrBrush(Color color)
        {
            var brush = new SolidColorBrush(color);
            brush.Freeze();
            return brush;
        }
    }
}
