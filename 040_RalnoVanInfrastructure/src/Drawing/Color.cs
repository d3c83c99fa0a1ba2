namespace RalnoVan.Infrastructure.Drawing
{
    /// <summary>
    /// A platform-neutral ARGB color, as the Wi-Fi groups carry it to the views.
    /// </summary>
    public struct Color
    {
        public static readonly Color Empty = new Color();

        public byte A { get; private set; }
        public byte R { get; private set; }
        public byte G { get; private set; }
        public byte B { get; private set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        public static Color FromRgb(byte r, byte g, byte b)
        {
            return FromArgb(255, r, g, b);
        }
    }
}
