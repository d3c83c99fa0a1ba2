using System.Drawing;

namespace Chanalyzer
{
    /// <summary>
    /// The program's default font for its Windows Forms labels (this code base names no font of its own):
    /// the system's default dialog font.
    /// </summary>
    internal static class ChanalyzerPalette
    {
        /// <summary>The family of the semi-bold labels.</summary>
        public static string ChanalyzerDefaultFontSemiBold => SystemFonts.DefaultFont.FontFamily.Name;

        /// <summary>The labels' size in points.</summary>
        public static float ChanalyzerDefaultFontSize => SystemFonts.DefaultFont.SizeInPoints;
    }
}
