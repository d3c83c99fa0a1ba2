/*
 * Draws a time axis under a chart that covers the given span and ends at the current time at the
 * right edge. It draws the base line, then steps back from the latest half-minute mark in 30
 * second steps, drawing a tick and label at each. Labels read H:mm on the minute and :30 on the
 * half minute. Marks whose label would spill past either end are skipped, but the walk still moves
 * back past them.
 */
using System;
using CoreGraphics;
using CoreText;
using Foundation;
using RalnoVan.NetworksPresenter.Mac.Services;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
   /// <summary>
   /// Illustrates the X Axis with respect to a valuetype illustrator
   /// with regards to time
   /// </summary>
   public class XAxisOverTimeIllustrator : Illustrator
   {
      TimeSpan _timeSpan;

      public XAxisOverTimeIllustrator(TimeSpan timespan, int drawPriority, IFontDictionaryProvider fontDictionaryProvider)
         : base(drawPriority, fontDictionaryProvider)
      {
         _timeSpan = timespan;
      }

      public override void Draw(ICGContext context, DrawingSizeInitializer drawingSizeInitializer)
      {
         base.Draw(context, drawingSizeInitializer);

         DrawHorizontalLine();
         DrawTimeMarkers(DateTime.Now);
      }

      private void DrawHorizontalLine()
      {
         var linePoints = new CGPoint[2];
         linePoints[0] = new CGPoint(_leftMargin, _bottomMargin);
         linePoints[1] = new CGPoint(_bounds.Width - _rightMargin, _bottomMargin);

         _context.ItsStrokeColor = new CGColor(1, 1, 1);
         _context.ItsLineWidth = 1f;
         _context.StrokeLineSegments(linePoints);
      }

      void DrawTimeMarkers(DateTime time)
      {
         // Rounds down to the last :00 or :30, so 12:04:47 becomes 12:04:30. Only whole seconds
         // are removed, so any fraction of a second remains.
         var lastToCheck = AdjustToPreviousBoundary(time);

         const int HALF_MINUTE = 30;

         // Pixels per second across the width between the margins. A 300 pixel plot for a 300
         // second span gives 1.
         var pixelsPerSecond = (_bounds.Width - (_leftMargin + _rightMargin)) / _timeSpan.TotalSeconds;
         // One pass per half minute in the span, so 5 minutes gives 10. A partial half minute adds
         // one more pass.
         for(var i = 0; i < (_timeSpan.TotalSeconds / HALF_MINUTE); ++i)
         {
            // x counts back from the right end. With a 300 second span and 1 pixel per second, a
            // mark 90 seconds before now lands 210 pixels right of the left margin.
            var x = _leftMargin + (nfloat)((_timeSpan.TotalSeconds - time.Subtract(lastToCheck).TotalSeconds) * pixelsPerSecond);
            
            var hourMinuteString = new NSAttributedString(ConvertTimeToString(lastToCheck), new CTStringAttributes()
            {
               ForegroundColorFromContext = true,
               Font = new CTFont(_fontDictionaryProvider.ItsFontName, (nfloat)_fontDictionaryProvider.ItsFontSize)
            });

            var value = hourMinuteString.Value;
            var stringSize = hourMinuteString.Size;

            // A skipped mark still steps back 30 seconds, so later marks keep their place.
            if(ShouldNotDrawStringAndHasCrossedTimeSpan(pixelsPerSecond, x, stringSize))
            {
               lastToCheck = lastToCheck.Subtract(new TimeSpan(0, 0, 0, HALF_MINUTE));
               continue;
            }

            DrawNextSetOfStrings(x, value, stringSize);

            lastToCheck = lastToCheck.Subtract(new TimeSpan(0, 0, 0, HALF_MINUTE));
         }
      }

      static DateTime AdjustToPreviousBoundary(DateTime time)
      {
         const int ADJUST_AMOUNT = 30;
         var secondsToAdjust = time.Second % ADJUST_AMOUNT;
         return time.Subtract(new TimeSpan(0, 0, 0, secondsToAdjust));
      }

      static string ConvertTimeToString(DateTime lastToCheck)
      {
         const int HALF_MINUTE_TO_ADJUST_UP = 30;
         // 12:04:30 prints ":30" and 12:04:00 prints "12:04". Hours use the 0 to 23 value, and
         // minutes are padded to two digits.
         if(lastToCheck.Second == HALF_MINUTE_TO_ADJUST_UP) { return ":30"; }
         return $"{lastToCheck.Hour}:{lastToCheck.Minute:00}";
      }

      bool ShouldNotDrawStringAndHasCrossedTimeSpan(double pixelsPerSecond, nfloat x, CGSize stringSize)
      {
         // A true result means the mark is skipped.
         return x - stringSize.Width / 2 < 0 ||  // don't draw if its less than zero!
                x + (stringSize.Width / 2) > (_timeSpan.TotalSeconds * pixelsPerSecond);   // make sure the string won't be outside the bounds
      }

      void DrawNextSetOfStrings(nfloat x, string value, CGSize stringSize)
      {
         // lines
         var linePoints = new CGPoint[2];
         // The tick runs 2 pixels down from the axis line.
         linePoints[0] = new CGPoint(x, _bottomMargin);
         linePoints[1] = new CGPoint(x, _bottomMargin - 2);
         _context.StrokeLineSegments(linePoints);

         // Text
         _context.TextPosition = new CGPoint(x - stringSize.Width / 2, _bottomMargin - (stringSize.Height / 2 + 5));
         // The label is centered on the tick, below the axis by half its height plus 5.
         _context.ShowText(value);
      }

   }
}
