/*
 * Holds a rendering surface's pixel size and resolution, derived from a logical size and a display
 * scaling factor.
 */
using System.Windows;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
    public partial class SizeParameters
    {
        public int ItsDpiX { get; private set; }
        public int ItsDpiY { get; private set; }
        public int ItsHeight { get; private set; }
        public int ItsWidth { get; private set; }
        public double ItsScalingFactor { get; private set; }

        public Rect ItsOriginRect { get; set; }

        public SizeParameters(int width, int height, double scalingFactor)
        {
            ItsScalingFactor = scalingFactor;
            ItsDpiX = 96;
            ItsDpiY = 96;
            // The scaled size is truncated: a width of 101 at a factor of 1.25 gives 126 pixels,
            // not 126.25.
            ItsWidth = (int)(width * scalingFactor);
            ItsHeight = (int)(height * scalingFactor);
        }
    }
}
