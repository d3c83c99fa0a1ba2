using System.Drawing;

namespace RalnoVan.View
{
    /// <summary>
    /// The older names the outline view (an older subclass) uses on the view: the point a left press
    /// started a drag at (empty while none is pending), the RSSI under a y pixel of the graph, and
    /// the kind of each outline point (every point is an average).
    /// </summary>
    public partial class SpectrumAnalyzerView
    {
        protected enum PointTypes : byte
        {
            Average
        }

        protected Point DownPoint { get; set; } = Point.Empty;

        protected int ConvertMouseYToRssi(float y)
        {
            return RssiAtAbsolutePixel(y);
        }
    }
}
