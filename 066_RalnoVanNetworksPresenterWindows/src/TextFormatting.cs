using System.Windows;
using System.Windows.Media;

/// <summary>
/// Builds FormattedText labels for chart drawing.
/// </summary>
static class TextFormatting
{
    /// <summary>
    /// The number is converted with the current culture's format.
    /// </summary>
    internal static FormattedText FormatText(int x, Typeface tf, double fontSize, SolidColorBrush brush)
    {
        return FormatText(x.ToString(), tf, fontSize, brush);
    }

    internal static FormattedText FormatText(uint x, Typeface tf, double fontSize, SolidColorBrush brush)
    {
        return FormatText(x.ToString(), tf, fontSize, brush);
    }

    /// <summary>
    /// Creates a <see cref="FormattedText"/> with the provided string, Typeface, size in pixels, and brush color.
    /// </summary>
    /// <param name="str">The string to display.</param>
    /// <param name="tf">The type of font to use.</param>
    /// <param name="fontSize">The size of the text, in pixels.</param>
    /// <param name="brush">The color of the text.</param>
    /// <returns>The <see cref="FormattedText"></see> that represents the formatted text.</returns>
    internal static FormattedText FormatText(string str, Typeface tf, double fontSize, SolidColorBrush brush)
    {
        // Uses the UI culture, fixed left-to-right flow, and Ideal text mode. The null
        // pixels-per-dip argument relies on the older FormattedText overload.
        return new FormattedText(str, System.Globalization.CultureInfo.CurrentUICulture, FlowDirection.LeftToRight, tf, fontSize, brush, null, TextFormattingMode.Ideal);
    }
}
