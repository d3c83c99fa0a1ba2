/*
 * Draws a density map as a bitmap image. The processor's float color map is turned into a byte
 * buffer with four bytes per pixel. That buffer is wrapped in a Core Graphics image and drawn into
 * bounds chosen from the band's y-axis alignment. Draw does nothing beyond the base drawing when
 * the processor or its color map is null.
 */
using CoreGraphics;
using RalnoVan.Inssider.Enums;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiSpy.Services;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
   public class DensityDataIllustrator : Illustrator
   {
      readonly DensityDataProcessor _densityDataProcessor;
      NetworkGraphYAxisAlignmentEnum _networkGraphYAxisAlignment;
      /// <summary>
      /// Bytes per pixel: one each for red, green, blue and alpha, matching the 32 bits per pixel
      /// given to CGImage.
      /// </summary>
      const int size = 4;

      public DensityDataIllustrator(DensityDataProcessor densityDataProcessor, ChannelBand channelBand, int drawPriority, IFontDictionaryProvider fontDictionaryProvider) : base(drawPriority, fontDictionaryProvider)
      {
         _densityDataProcessor = densityDataProcessor;
         this._networkGraphYAxisAlignment = YAxisAlignmentCalculator.CalculateYAxisAlignment(channelBand);
      }

      public override void Draw(ICGContext context, DrawingSizeInitializer drawingSizeInitializer)
      {
         base.Draw(context, drawingSizeInitializer);
         if(_densityDataProcessor == null || _densityDataProcessor.ItsColorMap == null) { return; }

         var densityDataByteStream = CreateDensityDataByteStream(_densityDataProcessor.ItsColorMap);
         DrawDensityData(context, drawingSizeInitializer, densityDataByteStream, _densityDataProcessor.ItsColorMap.GetLength(0), _densityDataProcessor.ItsColorMap.GetLength(1));
      }

      public static byte[] CreateDensityDataByteStream(float[,] colorMap)
      {
         var width = colorMap.GetLength(0);
         var height = colorMap.GetLength(1);

         var pixelData = new byte[width * height * size];

         var pixelDataIndex = 0;
         // Rows are written from the highest y down, so the last column of y becomes the first
         // image row. Each value is converted to an integer whose bytes hold A, R, G and B, and
         // these are stored as R, G, B, A. For example, 0x00FF8040 gives 0xFF, 0x80, 0x40, 0x00.
         for(var y = height - 1; y >= 0; y--)
         {
            for(var x = 0; x < width; x++)
            {
               var color = (uint)(int)colorMap[x, y];
               pixelData[pixelDataIndex] = (byte)(color >> 16);
               pixelData[pixelDataIndex + 1] = (byte)(color >> 8);
               pixelData[pixelDataIndex + 2] = (byte)(color);
               pixelData[pixelDataIndex + 3] = (byte)(color >> 24);
               pixelDataIndex += size;
            }
         }

         return pixelData;
      }

      public void DrawDensityData(ICGContext context, DrawingSizeInitializer drawingSizeInitializer, byte[] pixelData, int width, int height)
      {
         var colorSpace = CGColorSpace.CreateDeviceRGB();
         // The provider covers height times width times 4 bytes from offset 0, the same length
         // CreateDensityDataByteStream allocates for a map of that size.
         var dataProvider = new CGDataProvider(pixelData, 0, height * width * size);
         // 8 bits per component, 32 bits per pixel, width times 4 bytes per row, and alpha last,
         // matching the R, G, B, A byte order built above.
         var image = new CGImage(width, height, 8,
                                   32, width * size, colorSpace,
                                   CGBitmapFlags.ByteOrderDefault | CGBitmapFlags.Last, dataProvider,
                                   null, true, CGColorRenderingIntent.Default);

         // The target rectangle comes from the drawing sizes and the y-axis alignment fixed in the
         // constructor.
         var bounds = DensityDataBoundsCalculator.GetBounds(drawingSizeInitializer, _networkGraphYAxisAlignment);
         context.DrawImage(bounds, image);
      }
   }
}
