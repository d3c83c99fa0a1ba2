/*
 * Adapts a CoreGraphics CGContext to the ICGContext interface by forwarding each call unchanged to
 * the wrapped context, so drawing code such as CGContextBuilder can work against the interface.
 * Most properties are write-only and map to the context's Set methods. The state they set stays in
 * the context's graphics state until it is changed again.
 */
using System;

using CoreGraphics;

namespace RalnoVan.NetworksPresenter.Mac.Services
{
    public class CGContextWrapper : ICGContext
    {
        /// <summary>
        /// Supplied once at construction; every member forwards to it.
        /// </summary>
        private readonly CGContext drawingContext;

        /// <summary>
        /// The only property that can be read back. ShowText draws starting from this position.
        /// </summary>
        public CGPoint TextPosition
        {
            get { return drawingContext.TextPosition; }
            set { drawingContext.TextPosition = value; }
        }

        public CGColor ItsFillColor
        {
            set { drawingContext.SetFillColor(value); }
        }

        public float ItsLineWidth
        {
            set { drawingContext.SetLineWidth(value); }
        }

        public CGColor ItsStrokeColor
        {
            set { drawingContext.SetStrokeColor(value); }
        }

        public CGTextDrawingMode ItsTextDrawingMode
        {
            set { drawingContext.SetTextDrawingMode(value); }
        }

        public bool ItsAllowsSubpixelPositioningFlag
        {
            set { drawingContext.SetAllowsSubpixelPositioning(value); }
        }

        public bool ItsShouldSubpixelPositionFontsFlag
        {
            set { drawingContext.SetShouldSubpixelPositionFonts(value); }
        }

        public bool ItsShouldAntialiasFlag
        {
            set { drawingContext.SetShouldAntialias(value); }
        }

        public bool ItsShouldSmoothFontsFlag
        {
            set { drawingContext.SetShouldSmoothFonts(value); }
        }

        public CGContextWrapper(CGContext context)
        {
            drawingContext = context;
        }

        public void AddPath(CGPath path)
        {
            drawingContext.AddPath(path);
        }

        public void StrokePath()
        {
            drawingContext.StrokePath();
        }

        public void StrokeRect(CGRect rect)
        {
            drawingContext.StrokeRect(rect);
        }

        /// <summary>
        /// In CoreGraphics, filling or stroking consumes the current path, so AddPath must be
        /// called again before the same path is drawn a second time.
        /// </summary>
        public void FillPath()
        {
            drawingContext.FillPath();
        }

        public void FillRect(CGRect rect)
        {
            drawingContext.FillRect(rect);
        }

        public void SelectFont(string name, float size, CGTextEncoding textEncoding)
        {
            drawingContext.SelectFont(name, size, textEncoding);
        }

        public void ShowText(string str)
        {
            drawingContext.ShowText(str);
        }

        /// <summary>
        /// Points are taken in pairs, and each pair forms one separate segment.
        /// </summary>
        public void StrokeLineSegments(CGPoint[] points)
        {
            drawingContext.StrokeLineSegments(points);
        }

        public void DrawImage(CGRect rect, CGImage image)
        {
            drawingContext.DrawImage(rect, image);
        }

        /// <summary>
        /// Lengths alternate between painted and unpainted runs, and phase is how far into that
        /// pattern the first dash starts.
        /// </summary>
        public void SetLineDash(nfloat phase, nfloat[] lengths)
        {
            drawingContext.SetLineDash(phase, lengths);
        }
    }
}
