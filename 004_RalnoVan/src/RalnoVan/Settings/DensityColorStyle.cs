/*
 * Three density color choices; the Settings property of the same name is a plain int.
 */
namespace RalnoVan.Settings
{
    public enum DensityColorStyle
    {
        ColorByAmplitude = 0,
        ColorByDensity = 1,
        ColorByUtilization = 2,
    }
}
