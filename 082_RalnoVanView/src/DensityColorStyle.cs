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
    }
}
