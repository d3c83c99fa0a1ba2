using System.Text;

namespace RalnoVan.License.Windows.Helpers
{
    /// <summary>
    /// Writes the licence key typed into the registration window in groups of four digits joined by dashes, as the
    /// window's caret handling expects ("12345" becomes "1234-5").
    /// </summary>
    internal static class LicenseKeyFormatter
    {
        private const int GroupLength = 4;

        internal static string Format(string text)
        {
            string digits = (text ?? string.Empty).Replace("-", string.Empty);
            var formatted = new StringBuilder();
            for (int i = 0; i < digits.Length; i++)
            {
                if (i > 0 && i % GroupLength == 0)
                {
                    formatted.Append('-');
                }
                formatted.Append(digits[i]);
            }
            return formatted.ToString();
        }
    }
}
