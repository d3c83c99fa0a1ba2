using Gdk;

namespace RalnoVan.inSSIDer.View.Utilities
{
    /// <summary>
    /// The colours of the program's tables: lime-green text on black, with striped rows.
    /// </summary>
    public static class GtkColorScheme
    {
        public static readonly Color Black = new Color(0, 0, 0);
        public static readonly Color LimeGreen = new Color(50, 205, 50);
        public static readonly Color Green = new Color(0, 128, 0);
        public static readonly Color Red = new Color(200, 0, 0);
        public static readonly Color EvenRowColor = new Color(0, 0, 0);
        public static readonly Color OddRowColor = new Color(28, 28, 28);
        public static readonly Color SelectedRowColor = new Color(50, 50, 110);

        public static Color FromArgb(byte red, byte green, byte blue)
        {
            return new Color(red, green, blue);
        }
    }
}
