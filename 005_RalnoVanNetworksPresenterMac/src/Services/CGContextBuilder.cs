/*
 * Configures an ICGContext through chained calls that act on the context at once. Build then
 * applies fixed text-rendering settings and returns that same context. Calls run in the order
 * made, so the fill color set by AddBackGroundColor is the one AddRectangleToFill paints with.
 */
using CoreGraphics;

namespace RalnoVan.NetworksPresenter.Mac.Services
{
    public class CGContextBuilder : ICGContextBuilder
    {
        private ICGContext drawingContext;

        public CGContextBuilder(ICGContext cgContext)
        {
            drawingContext = cgContext;
        }

        public CGContextBuilder AddBackGroundColor(CGColor backgroundColor)
        {
            drawingContext.ItsFillColor = backgroundColor;
            return this;
        }

        /// <summary>
        /// Paints immediately with the context's current fill color, so AddBackGroundColor has to
        /// come first.
        /// </summary>
        public CGContextBuilder AddRectangleToFill(CGRect rectangle)
        {
            drawingContext.FillRect(rectangle);
            return this;
        }

        public CGContextBuilder AddFontDictionaryProvider(IFontDictionaryProvider fontDictionaryProvider)
        {
            drawingContext.SelectFont(fontDictionaryProvider.ItsFontName, fontDictionaryProvider.ItsFontSize, CGTextEncoding.MacRoman);
            return this;
        }

        /// <summary>
        /// Replaces the target. Settings already applied went to the previous context and are not
        /// carried over.
        /// </summary>
        public CGContextBuilder AddCGContext(ICGContext cgContext)
        {
            drawingContext = cgContext;
            return this;
        }

        public ICGContext Build()
        {
            drawingContext.ItsTextDrawingMode = CGTextDrawingMode.Fill;
            drawingContext.ItsAllowsSubpixelPositioningFlag = false;
            drawingContext.ItsShouldSubpixelPositionFontsFlag = false;
            drawingContext.ItsShouldAntialiasFlag = true;
            drawingContext.ItsShouldSmoothFontsFlag = true;
            return drawingContext;
        }
    }
}
