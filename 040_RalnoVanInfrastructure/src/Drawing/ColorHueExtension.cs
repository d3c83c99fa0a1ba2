namespace RalnoVan.Infrastructure.Drawing
{
    /// <summary>
    /// Hue of a platform-neutral color in degrees (0 to 360), as System.Drawing computes it.
    /// </summary>
    public static class ColorHueExtension
    {
        public static float GetHue(this Color color)
        {
            return System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B).GetHue();
        }
    }
}
