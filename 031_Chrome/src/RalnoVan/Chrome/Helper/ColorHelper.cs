/*
 * Extension methods convert colors between the drawing types in use, copying each channel directly
 * or through a packed ARGB integer.
 */
#region


using RalnoVan.Infrastructure.Drawing;

using SysDrawing = System.Drawing;
using SysMedia = System.Windows.Media;

#endregion

namespace RalnoVan.Chrome.Helper
{
    public static class ColorHelper
    {
        public static SysMedia.Color DrawingColorToMediaColor(this SysDrawing.Color color)
        {
            // Alpha is carried over, so transparency survives the conversion.
            return SysMedia.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static SysDrawing.Color ToSystemDrawingColor(this Color color)
        {
            return SysDrawing.Color.FromArgb(color.ToArgb());
        }
    }
}
