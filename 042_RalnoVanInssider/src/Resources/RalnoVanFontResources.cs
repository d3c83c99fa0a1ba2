using System.Windows;

namespace RalnoVan.Inssider.Resources
{
    /// <summary>
    /// The face of the Calibri font the graph axes draw their values in: the regular one.
    /// </summary>
    public static class RalnoVanFontResources
    {
        public static readonly FontStyle CalibriStyle = FontStyles.Normal;
        public static readonly FontWeight CalibriWeight = FontWeights.Normal;
        public static readonly FontStretch CalibriStretch = FontStretches.Normal;
    }
}
