using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Services
{
    public static partial class StaticColorService
    {
        /// <summary>
        /// The axis drawables' name for a brush of one colour (ColorBrushFromSrBrush).
        /// </summary>
        public static SolidColorBrush ColorToSolidColorBrush(Color color) => ColorBrushFromSrBrush(color);
    }
}
