namespace RalnoVan.WiSpy.Services
{
    /// <summary>
    /// The names the Tonic band processor calls: the key-colour blend as a platform-neutral color,
    /// and an HSV color packed as ARGB.
    /// </summary>
    public partial class ColorCalculator
    {
        public static RalnoVan.Infrastructure.Drawing.Color GetColor(float value, float minValue, float maxValue)
        {
            System.Drawing.Color color = GetColorUsingAlgorithm(value, minValue, maxValue);
            return RalnoVan.Infrastructure.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B);
        }

        public static int HsvToArgb(double hue, double saturation, double value)
        {
            return ColorAsIntFromHSV(hue, saturation, value);
        }
    }
}
