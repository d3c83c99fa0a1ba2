using System.Drawing;

namespace RalnoVan.Chrome
{
    /// <summary>
    /// A colour with the given alpha (0-255), as the light and print schemes make their see-through
    /// plot colours.
    /// </summary>
    public static class IntensityHelper
    {
        public static Color MakeAlpha(int alpha, Color color)
        {
            return Color.FromArgb(alpha, color);
        }

        public static Color MakeAlpha(int alpha, int red, int green, int blue)
        {
            return Color.FromArgb(alpha, red, green, blue);
        }
    }

    /// <summary>
    /// The colours of the intensity gradient the schemes name; only its red (the top of the scale) is
    /// named by a caller.
    /// </summary>
    public static class IntensityColorGradient
    {
        public static readonly Color Red = Color.Red;
    }
}
