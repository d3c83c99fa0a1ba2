using SysDrawing = System.Drawing;
using SysMedia = System.Windows.Media;

namespace RalnoVan.Chrome
{
    /// <summary>
    /// Conversions between the colour types the schemes use: System.Drawing, WPF and the suite's own
    /// <see cref="RalnoVan.Infrastructure.Drawing.Color"/>.
    /// </summary>
    public static class ColorExtensions
    {
        public static SysMedia.Color ToMedia(this SysDrawing.Color color)
        {
            return SysMedia.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static SysMedia.SolidColorBrush ToBrush(this SysMedia.Color color)
        {
            return new SysMedia.SolidColorBrush(color);
        }

        /// <summary>The colour packed as 0xAARRGGBB, as System.Drawing.Color.ToArgb packs it.</summary>
        public static int ToArgb(this RalnoVan.Infrastructure.Drawing.Color color)
        {
            return (color.A << 24) | (color.R << 16) | (color.G << 8) | color.B;
        }
    }
}
