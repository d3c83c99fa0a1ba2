namespace RalnoVan.Windows.Controls.WPFToolKit.Extended
{
    public static class TextExtensions
    {
        /// <summary>
        /// The text with every line break as CR LF (as the Windows text boxes show it); null stays null.
        /// </summary>
        public static string ToStringCR(this string text)
        {
            if (text == null)
                return null;
            return text.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\r\n");
        }
    }
}
