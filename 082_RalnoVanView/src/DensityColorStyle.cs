namespace RalnoVan.View
{
    /// <summary>
    /// This enum is for telling what color scheme to use when rendering traces in the graph panel.
    /// </summary>
    public enum DensityColorStyle
    {
        /// <summary>
        /// The chosen style decides which colouring the graph panel uses when it draws traces.
        /// </summary>
        ColorByAmplitude = 0,
        ColorByDensity = 1,
        ColorByUtilization = 2,

        // 026's TopoColorMap names of the same styles (it casts the setting's value to this enum): hue by
        // amplitude row, grey by density, opacity by the density at and above the row (its utilization).
        Rainbow = ColorByAmplitude,
        Grayscale = ColorByDensity,
        ARGB = ColorByUtilization,
    }
}
