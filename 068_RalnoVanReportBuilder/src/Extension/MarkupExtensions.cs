using System.Text.RegularExpressions;

namespace RalnoVan.ReportBuilder.Extension
{
    /// <summary>
    /// What the property dialogs do to a block's text.
    /// </summary>
    public static class MarkupExtensions
    {
        extension(string markup)
        {
            public bool IsNotNullOrEmpty() => !string.IsNullOrEmpty(markup);

            /// <summary>
            /// The markup with every picture's width attribute one step (a tenth) wider.
            /// </summary>
            public string IncreaseImageWidth() => ScaleImageWidths(markup, 11, 10);

            /// <summary>
            /// The markup with every picture's width attribute one step narrower (undoes one IncreaseImageWidth).
            /// </summary>
            public string DecreaseImageWidth() => ScaleImageWidths(markup, 10, 11);
        }

        static string ScaleImageWidths(string markup, int multiplier, int divisor)
        {
            if (string.IsNullOrEmpty(markup))
                return markup ?? string.Empty;
            return Regex.Replace(markup, "(<img\\b[^>]*\\bwidth\\s*=\\s*[\"']?)(\\d+)",
                m => m.Groups[1].Value + (int.Parse(m.Groups[2].Value) * multiplier + divisor / 2) / divisor,
                RegexOptions.IgnoreCase);
        }
    }
}
