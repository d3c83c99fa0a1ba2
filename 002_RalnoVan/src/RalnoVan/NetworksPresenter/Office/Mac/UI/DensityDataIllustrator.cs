/*
 * Draws a channel density color map as a bitmap image. Draw reads the current map from the
 * processor and packs it into RGBA bytes with CreateDensityDataByteStream. DrawDensityData wraps
 * those bytes in a CGImage and scales it into the rectangle from DensityDataBoundsCalculator. The
 * Y axis side used for that rectangle is fixed from the channel band at construction.
 */
using CoreGraphics;
using RalnoVan.Inssider.Enums;
using RalnoVan.Inssider.Models;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.NetworksPresenter.Mac.UI;
using RalnoVan.NetworksPresenter.Office.Mac.Services;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiSpy.Services;
using DensityDataBoundsCalculator = RalnoVan.NetworksPresenter.Office.Mac.Services.DensityDataBoundsCalculator;

namespace RalnoVan.NetworksPresenter.Office.Mac.UI
{
    public class DensityDataIllustrator : Illustrator
    {
        const int ARGB_WIDTH = 4;

        private readonly DensityDataProcessor _densityDataProcessor;
        private NetworkGraphYAxisAlignmentEnum _axisAlignment;

        public DensityDataIllustrator(DensityDataProcessor densityDataProcessor, ChannelBand channelBand, int drawPriority, IFontDictionaryProvider fontDictionaryProvider)
            : base(drawPriority,fontDictionaryProvider)
        {
            _densityDataProcessor = densityDataProcessor;
            _axisAlignment = YAxisAlignmentCalculator.CalculateYAxisAlignment(channelBand);
        }

        /// <summary>
        /// Draw the current channel data
        /// </summary>
        public override void Draw(ICGContext context, DrawingSizeInitializer drawingSizeInitializer)
        {
            base.Draw(context,drawingSizeInitializer);

            // Nothing beyond the base drawing appears while there is no processor or the processor
            // has no map yet.
            if (_densityDataProcessor == null)
            {
                return;
            }
            float[,] colormap = _densityDataProcessor.ItsColorMap;
            if (colormap == null)
            {
                return;
            }
            byte[] pixelData = CreateDensityDataByteStream(colormap);
            // The map's first dimension is the image width and its second the image height.
            var width = colormap.GetLength(0);
            var height = colormap.GetLength(1);

            DrawDensityData(context, drawingSizeInitializer, pixelData, width, height);
        }

        public static byte[] CreateDensityDataByteStream(float[,] colorMap)
        {
            int width = colorMap.GetLength(0);
            int height = colorMap.GetLength(1);
            var pixelData = new byte[width * height * ARGB_WIDTH];

            int i = 0;
            // Rows are written from the highest second index down, so that index ends up in the
            // first, topmost image row.
            for (int columnNumber = height - 1; columnNumber >= 0; columnNumber--)
            {
                for (int rowNumber = 0; rowNumber < width; rowNumber++)
                {
                    // Each value holds a packed ARGB integer; its bytes are reordered to R, G, B,
                    // A to match the alpha-last layout. Example: 0xFF102030 gives 0x10, 0x20,
                    // 0x30, 0xFF.
                    var color = (uint)(int)colorMap[rowNumber, columnNumber];
                    pixelData[i] = (byte)(color >> 16);
                    pixelData[i + 1] = (byte)(color >> 8);
                    pixelData[i + 2] = (byte)color;
                    pixelData[i + 3] = (byte)(color >> 24);
                    i += ARGB_WIDTH;
                }
            }

            return pixelData;
        }

        public void DrawDensityData(ICGContext context, DrawingSizeInitializer drawingSizeInitializer, byte[] pixelData, int width, int height)
        {
            var colorSpace = CGColorSpace.CreateDeviceRGB();
            var provider = new CGDataProvider(pixelData, 0, height * width * ARGB_WIDTH);
            // 8 bits per component, 32 bits per pixel and 4 bytes per pixel in each row match the
            // byte stream; interpolation is on, so the image is smoothed when stretched to the
            // bounds.
            var image = new CGImage(width, height, 8, 32, width * ARGB_WIDTH, colorSpace,
                CGBitmapFlags.Last, provider, null, true, CGColorRenderingIntent.Default);

            CGRect bounds = DensityDataBoundsCalculator.GetBounds(drawingSizeInitializer, _axisAlignment);

            context.DrawImage(bounds, image);
        }
    }
}
