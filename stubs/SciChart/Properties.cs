// Stand-in for SciChart (not served by any registry here): charts hold their data and settings; nothing is drawn.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "SciChart.Charting.Visuals")]
[assembly: XmlnsDefinition("http://schemas.abtsoftware.co.uk/scichart", "SciChart.Charting.Visuals.Axes")]
[assembly: XmlnsPrefix("http://schemas.abtsoftware.co.uk/scichart", "s")]

namespace SciChart
{
    // The project imports the root namespace on its own.
    internal static class NamespaceMarker
    {
    }
}
