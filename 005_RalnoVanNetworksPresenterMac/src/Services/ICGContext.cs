/*
 * Wraps a Core Graphics drawing context behind an interface, so illustrators can set drawing state
 * through properties and issue path, rectangle, text, line, dash and image calls without holding a
 * CGContext directly. Of the properties, only TextPosition can also be read.
 */
using System;
using CoreGraphics;

namespace RalnoVan.NetworksPresenter.Mac.Services
{
   public interface ICGContext
   {
      CGPoint TextPosition { get; set; }
      CGColor ItsFillColor { set; }

      float ItsLineWidth { set; }
      CGColor ItsStrokeColor {  set; }

      CGTextDrawingMode ItsTextDrawingMode { set; }

      bool ItsAllowsSubpixelPositioningFlag { set; }
      bool ItsShouldSubpixelPositionFontsFlag { set; }

      bool ItsShouldAntialiasFlag { set; }
      bool ItsShouldSmoothFontsFlag { set; }

      void AddPath(CGPath path);
      void StrokePath();
      void StrokeRect(CGRect rect);
      void FillPath();
      void FillRect(CGRect rect);
      void SelectFont(string name, float size, CGTextEncoding textEncoding);
      void ShowText(string str);
      void StrokeLineSegments(CGPoint[] points);
      void DrawImage(CGRect rect, CGImage image);
      void SetLineDash(nfloat phase, nfloat[] lengths);
   }
}
