/*
 * Draws the horizontal frequency axis for a channel band: a line along the bottom margin, then a
 * tick and channel-number label for each channel in the band, placed by its center frequency.
 * Labels that would crowd the previously drawn label are skipped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using CoreGraphics;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Models;
using RalnoVan.WiFi.Services;
using Foundation;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
   public class XAxisIllustrator : Illustrator
   {
      internal const float TICK_LENGTH = 2;

      internal List<Channel> _channels;

      public XAxisIllustrator(ChannelBand channelBand, int drawPriority, IFontDictionaryProvider fontDictionaryProvider)
         : base(drawPriority, fontDictionaryProvider)
      {
         _channels = ChannelFactory.GetChannelsByBand(channelBand, false);
      }

      public override void Draw(ICGContext context, DrawingSizeInitializer drawingSizeInitializer)
      {
         // The helpers draw with the inherited _context and layout fields rather than with this
         // method's parameters.
         base.Draw(context, drawingSizeInitializer);

         DrawHorizontalLine();
         DrawTickMarks();
      }

      void DrawHorizontalLine()
      {
         var linePoints = new CGPoint[2];
         linePoints[0] = new CGPoint(_leftMargin, _bottomMargin);
         linePoints[1] = new CGPoint(_bounds.Width - _rightMargin, _bottomMargin);

         _context.ItsStrokeColor = _axisColor;
         _context.ItsLineWidth = 1f;
         _context.StrokeLineSegments(linePoints);
      }

      void DrawTickMarks()
      {
         nfloat lastTickMarkX = 0;

         foreach(var channel in _channels)
         {
            // x is the left margin plus the center MHz minus the minimum horizontal value, times
            // pixels per unit. With margin 30, minimum 2400 and 2 pixels per MHz, channel 1 at
            // 2412 MHz gives 54.
            var tickMarkX = _leftMargin + ((nfloat)channel.ItsCenterFreqMhz - _minHorizontalValue) * _pixelsPerPointHorizontal;
            
            var tickMarkPoints = new CGPoint[2];
            tickMarkPoints[0] = new CGPoint(tickMarkX, _bottomMargin);
            // Each tick runs TICK_LENGTH (2) pixels down from the axis line.
            tickMarkPoints[1] = new CGPoint(tickMarkX, _bottomMargin - TICK_LENGTH);

            _context.StrokeLineSegments(tickMarkPoints);

            var channelNumberString = new NSAttributedString(channel.ItsChannelNumber.ToString(CultureInfo.InvariantCulture), _fontDictionaryProvider.ItsFontDictionary);

            var value = channelNumberString.Value;
            var stringSize = channelNumberString.Size;

            // The label sits below the axis by half its height plus 5, and is centered on the tick
            // by moving x left by half its width.
            var positionY = _bottomMargin - (stringSize.Height / 2 + 5);
            tickMarkX -= stringSize.Width / 2;

            _context.TextPosition = new CGPoint(tickMarkX, positionY);
            _context.ItsFillColor = _axisColor;

            // only draw the text if its not overlapping with previous text
            // few pixels of margin between texts
            if(tickMarkX > lastTickMarkX + 5)
            {
               // lastTickMarkX becomes this label's right edge plus 5, so the next label must
               // start more than 10 pixels past it. A label at x 50 with width 10 sets it to 65,
               // so the next label must start after 70.
               lastTickMarkX = tickMarkX + stringSize.Width + 5;
               _context.ShowText(value);
            }
         }
      }
   }
}
