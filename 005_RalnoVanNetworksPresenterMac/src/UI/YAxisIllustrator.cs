/*
 * Draws the vertical signal axis on the left or right of the plot, chosen from the channel band,
 * with a tick and numeric label for each value in the supplied list. Values are mapped to y with
 * the inherited vertical scale, and labels sit outside the axis on whichever side it is drawn.
 */
using System;
using System.Collections.Generic;
using CoreGraphics;
using CoreText;
using Foundation;
using RalnoVan.Inssider.Enums;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.WiFi.Enums;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
   public class YAxisIllustrator : Illustrator
   {
      readonly List<int> _yAxisDescriptorList;
      NetworkGraphYAxisAlignmentEnum _networkGraphYAxisAlignment;
      
      public YAxisIllustrator(ChannelBand channelBand, int drawPriority, IFontDictionaryProvider fontDictionaryProvider, List<int> yAxisDescriptorList)
         : base(drawPriority, fontDictionaryProvider)
      {
         _yAxisDescriptorList = yAxisDescriptorList;
         // The side is fixed here from the band and is not changed later.
         this._networkGraphYAxisAlignment = YAxisAlignmentCalculator.CalculateYAxisAlignment(channelBand);
      }

      public override void Draw(ICGContext context, DrawingSizeInitializer drawingSizeInitializer)
      {
         base.Draw(context, drawingSizeInitializer);

         DrawVerticalLine();
         DrawTickMarks();
      }

      /// <summary>
      /// Draws the vertical Y axis.
      /// </summary>
      void DrawVerticalLine()
      {
         var linePoints = new CGPoint[2];

         // Left alignment puts the line at the left margin, otherwise at the width less the right
         // margin. It spans from the bottom margin up to the height less the top margin.
         nfloat knownAxisX = _networkGraphYAxisAlignment == NetworkGraphYAxisAlignmentEnum.Left ? _leftMargin : _bounds.Width - _rightMargin;
         nfloat knownAxisY = _bottomMargin;

         linePoints[0] = new CGPoint(knownAxisX, knownAxisY);

         knownAxisY = _bounds.Height - _topMargin;
         linePoints[1] = new CGPoint(knownAxisX, knownAxisY);

         _context.ItsStrokeColor = _axisColor;
         _context.ItsLineWidth = 1f;
         _context.StrokeLineSegments(linePoints);
      }

      /// <summary>
      /// Draws the point on the graph for signal strength
      /// </summary>
      void DrawTickMarks()
      {
         foreach(var yAxisDescriptor in _yAxisDescriptorList)
         {
            // y is the bottom margin plus the value minus the minimum vertical value, times pixels
            // per unit. With bottom 20, minimum -100 and 3 pixels per unit, the value -70 gives
            // 110.
            var yAxisY = _bottomMargin + ((nfloat)yAxisDescriptor - _minVerticalValue) * _pixelsPerPointVertical;

            var linePoints = new CGPoint[2];

            // The 2 pixel tick points outward: on the left it ends at the axis, and on the right
            // it starts at it.
            nfloat yAxisX = _networkGraphYAxisAlignment == NetworkGraphYAxisAlignmentEnum.Left ? _leftMargin - 2 : _bounds.Width - _rightMargin;

            linePoints[0] = new CGPoint(yAxisX, yAxisY);
            linePoints[1] = new CGPoint(yAxisX + 2, yAxisY);
            _context.StrokeLineSegments(linePoints);

            var yAxisString = new NSAttributedString(yAxisDescriptor.ToString(), new CTStringAttributes()
            {
               ForegroundColorFromContext = true,
               Font = new CTFont(_fontDictionaryProvider.ItsFontName, (nfloat)_fontDictionaryProvider.ItsFontSize)
            });

            var value = yAxisString.Value;
            var stringSize = yAxisString.Size;

            // Lowering by a quarter of the text height brings the label's middle nearer the tick.
            yAxisY -= stringSize.Height / 4;
            // Left labels end 5 pixels before the margin, by subtracting their width, so they line
            // up on the right. Right labels start 5 pixels past the axis.
            nfloat drawPointX = _networkGraphYAxisAlignment == NetworkGraphYAxisAlignmentEnum.Left ? _leftMargin - 5 - stringSize.Width : _bounds.Width - _rightMargin + 5;

            _context.TextPosition = new CGPoint(drawPointX, yAxisY);
            _context.ItsFillColor = _axisColor;

            _context.ShowText(value);
         }
      }
   }
}
