/*
 * Renders a vertical graph axis into a bitmap: an optional rotated label, the axis line, and one
 * value label per descriptor, each coloured by signal-strength band. GetBitmap is the entry point:
 * it rebuilds the brushes and pens, then draws the label, the line and the values, in that order,
 * onto a single DrawingVisual. The visual is then rasterised at the caller's size and DPI. The
 * constructor multiplies font size and x-axis height by scalingFactor, while the top margin is
 * used unscaled.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using RalnoVan.Inssider.Enums;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using RalnoVan.NetworksPresenter.Windows.Interfaces;
using DrawingColorExtension = RalnoVan.Chrome.ColorExtensions;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
   public partial class YAxisDrawableData : IDrawableData
   {
      private readonly List<int> ItsYAxisDescriptorList;
      private readonly float ItsMinValue;
      private readonly float ItsMaxValue;
      private readonly NetworkGraphYAxisAlignmentEnum ItsYAxisAlignment;
      private readonly int ItsXAxisHeight;
      private readonly int ItsTopMargin;
      private readonly string ItsLabel;

      /// <summary>
      /// Example: 14 × a scalingFactor of 1.5 gives 21.
      /// </summary>
      private float ItsDefaultValueFontSize;
      private readonly Typeface ItsLabelTypeface = new Typeface("Calibri");
      private readonly Typeface ItsValueTypeface = new Typeface(new FontFamily("Calibri"), FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);

      private SolidColorBrush ItsDefaultAxisBrush;
      private SolidColorBrush ItsGreatSignalBrush;
      private SolidColorBrush ItsGoodSignalBrush;
      private SolidColorBrush ItsMediumSignalBrush;
      private SolidColorBrush ItsLowSignalBrush;
      private Pen ItsGreatPen;
      private Pen ItsGoodPen;
      private Pen ItsMediumPen;
      private Pen ItsLowPen;
      private Pen ItsDefaultPen;

      public YAxisDrawableData(NetworkGraphYAxisAlignmentEnum yAxisAlignment, List<int> yAxisDescriptorList, float minValue, float maxValue, int xAxisHeight, int topMargin, double scalingFactor, string label = null)
      {
         ItsYAxisAlignment = yAxisAlignment;
         ItsLabel = label;
         ItsMinValue = minValue;
         ItsYAxisDescriptorList = yAxisDescriptorList;
         ItsMaxValue = maxValue;
         ItsTopMargin = topMargin;
         ItsDefaultValueFontSize = (float) (14 * scalingFactor);
         // Pixels reserved at the bottom for the x axis; value positions and the axis line stop
         // above this band.
         ItsXAxisHeight = (int) (xAxisHeight * scalingFactor);
      }

      private void SetColors()
      {
         // Brushes and pens are recreated on every GetBitmap call. The axis brush uses
         // ItsAxisColor when it is non-null and otherwise the service default, so current colour
         // settings apply to each render.
         ItsDefaultAxisBrush = DrawingColorExtension.ToBrush(ItsAxisColor ?? GraphColorService.ItsDefaultAxisColor);
         ItsGoodSignalBrush = DrawingColorExtension.ToBrush(GraphColorService.ItsGoodSignalColor);
         ItsGreatSignalBrush = DrawingColorExtension.ToBrush(GraphColorService.ItsGreatSignalColor);
         ItsMediumSignalBrush = DrawingColorExtension.ToBrush(GraphColorService.ItsMediumSignalColor);
         ItsLowSignalBrush = DrawingColorExtension.ToBrush(GraphColorService.ItsLowSignalColor);
         ItsGreatPen = new Pen(ItsGreatSignalBrush, 1);
         ItsGoodPen = new Pen(ItsGoodSignalBrush, 1);
         ItsMediumPen = new Pen(ItsMediumSignalBrush, 1);
         ItsLowPen = new Pen(ItsLowSignalBrush, 1);
         ItsDefaultPen = new Pen(ItsDefaultAxisBrush, 1);
      }

      public BitmapSource GetBitmap(SizeParameters sizeParameters)
      {
         // A zero or negative size would be invalid for RenderTargetBitmap, so callers get null
         // instead of an image.
         if (sizeParameters.ItsHeight <= 0 || sizeParameters.ItsWidth <= 0)
            return null;

         SetColors();
         var drawingVisual = new DrawingVisual();
         // The drawing context must be closed, which happens when the using block ends, before
         // Render. Until then, the visual's content is not committed.
         using (var drawingContext = drawingVisual.RenderOpen())
         {
            Draw(sizeParameters, drawingContext);
            DrawLine(sizeParameters, drawingContext, ItsDefaultPen);
            DrawYAxisQuantities(sizeParameters, drawingContext);
         }

         var renderTargetBitmap = new RenderTargetBitmap(sizeParameters.ItsWidth, sizeParameters.ItsHeight, sizeParameters.ItsDpiX, sizeParameters.ItsDpiY, PixelFormats.Pbgra32);
         renderTargetBitmap.Render(drawingVisual);
         return renderTargetBitmap;
      }

      private void Draw(SizeParameters sizeParameters, DrawingContext drawingContext)
      {
         if (ItsLabel != null)
         {
            var formattedText = TextFormatting.FormatText(ItsLabel, ItsLabelTypeface, ItsDefaultValueFontSize, ItsDefaultAxisBrush);
            // Under the 270° rotation, a point (x, y) lands on screen at (y, -x), so this negative
            // x becomes a screen y. Example: height 300, x-axis height 40, text width 100 gives
            // -180. The text then runs upward from screen y 180 to 80, centred in the 0–260 plot
            // area.
            double y = ((ItsXAxisHeight) + ((sizeParameters.ItsHeight - ItsXAxisHeight - formattedText.Width) / 2)) - sizeParameters.ItsHeight;
            RotateTransform rotateTransform = new RotateTransform(270, 0, 0);
            drawingContext.PushTransform(rotateTransform);
            // The 6 becomes the screen x offset from the left edge once the rotation is applied.
            drawingContext.DrawText(formattedText, new Point(y,6));
            drawingContext.Pop();
         }
         
      }

      private void DrawYAxisQuantities(SizeParameters sizeParameters, DrawingContext drawingContext)
      {
         int maxTravel = sizeParameters.ItsHeight - ItsXAxisHeight;
         // Pixels per axis unit. Example: height 300, x-axis height 40, range -100 to -20 gives
         // 260 / 80 = 3.25.
         float axisScale = maxTravel / (ItsMaxValue - ItsMinValue);
         SolidColorBrush color = ItsGoodSignalBrush;
         foreach (int value in ItsYAxisDescriptorList)
         {
            // Bands: -60 and above is great, -61 to -70 good, -71 to -80 medium, and anything
            // lower is low.
            if (value >= -60)
            {
               color = ItsGreatSignalBrush;
            }
            else if (value < -60 && value >= -70)
            {
               color = ItsGoodSignalBrush;
            }
            else if (value < -70 && value >= -80)
            {
               color = ItsMediumSignalBrush;
            }
            else
            {
               color = ItsLowSignalBrush;
            }
            // This maps ItsMaxValue to 0 (top) and ItsMinValue to maxTravel (bottom). Example with
            // the numbers above: -60 gives 80·3.25 − 40·3.25 = 130.
            double yPosition = ((ItsMaxValue - ItsMinValue) * axisScale) - ((value - ItsMinValue) * axisScale);
            var formattedText = TextFormatting.FormatText(value, ItsValueTypeface, ItsDefaultValueFontSize, color);
            DrawYDescriptor(sizeParameters, drawingContext, formattedText, ItsValueTypeface, yPosition);
         }

      }

      internal void DrawYDescriptor(SizeParameters sizeParameters, DrawingContext drawingContext, FormattedText formattedText, Typeface valueTypeface, double yPosition)
      {
         // Shifting by half the text height centres the label vertically on its value's position.
         double y = yPosition - (formattedText.Height / 2);
         double x;
         // With Left alignment, the axis sits at the bitmap's right edge, so labels are
         // right-aligned 5 px inside it. Otherwise, they start 5 px from the left.
         if (ItsYAxisAlignment == NetworkGraphYAxisAlignmentEnum.Left)
         {
            x = sizeParameters.ItsWidth - 5 - formattedText.Width;
         }
         else
         {
            x = 5;
         }

         var point = new Point(x, y);
         drawingContext.DrawText(formattedText, point);
      }

      internal void DrawLine(SizeParameters sizeParameters, DrawingContext drawingContext, Pen pen)
      {
         // The line is drawn at the right edge for Left alignment and at x = 0 otherwise, matching
         // where DrawYDescriptor places the labels.
         int width = ItsYAxisAlignment == NetworkGraphYAxisAlignmentEnum.Left ? sizeParameters.ItsWidth : 0;
         int height = sizeParameters.ItsHeight - ItsXAxisHeight;
         double axisAlignmentPosition = width;
         var startPoint = new Point(axisAlignmentPosition, height);
         // The line runs from the top of the x-axis band up to the top margin.
         height = ItsTopMargin;
         var endPoint = new Point(axisAlignmentPosition, height);
         drawingContext.DrawLine(pen, startPoint, endPoint);
      }
      
   }
}
