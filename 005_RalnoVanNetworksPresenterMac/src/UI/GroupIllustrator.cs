/*
 * Turns one network's channel and signal strength into CoreGraphics shapes and labels on the
 * chart. Each entry point first runs the base Draw to refresh the cached scale. It then maps
 * frequency in MHz to x and signal strength to y as margin plus (value minus axis minimum) times
 * pixels per unit. The four shape methods all go through the private Draw and differ only in
 * whether it draws a curve or straight sides. The two label methods draw the text on a black box
 * and clamp it between the side margins.
 */
using CoreGraphics;
using CoreText;
using Foundation;
using RalnoVan.Inssider.Enums;
using RalnoVan.NetworksPresenter.Mac.Services;
using RalnoVan.WiFi.Converters;
using RalnoVan.WiFi.Enums;
using System;

namespace RalnoVan.NetworksPresenter.Mac.UI
{
    public class GroupIllustrator : Illustrator
    {
        /// <summary>
        /// Derived from the band at construction. DrawStringForGraph uses it to decide which side
        /// margin wins when a label cannot fit.
        /// </summary>
        private NetworkGraphYAxisAlignmentEnum _yAxisAlignment;

        public GroupIllustrator(ChannelBand channelBand, int drawPriority, IFontDictionaryProvider fontDictionaryProvider) : base(drawPriority, fontDictionaryProvider)
        {
            _yAxisAlignment = YAxisAlignmentCalculator.CalculateYAxisAlignment(channelBand);
        }

        /// <summary>
        /// This is the only entry point that passes useCurve as true; the other three shape methods
        /// draw straight-sided trapezoids.
        /// </summary>
        internal void DrawCurveFromMHOrWiSpy(int signalStrength, float channelCenterFreqMhz, CGColor cgColor, bool selectOn, bool isPacket, bool doFill, float lineWidth, ICGContext context, DrawingSizeInitializer drawingSizeInitializer)
        {
            this.Draw(signalStrength, channelCenterFreqMhz, cgColor, selectOn, isPacket, doFill, lineWidth, true, context, drawingSizeInitializer);
        }
        internal void DrawTrapezoidFromNewOffice(int signalStrength, float channelCenterFreqMhz, CGColor cgColor, bool selectOn, bool isPacket, bool doFill, float lineWidth, ICGContext context, DrawingSizeInitializer drawingSizeInitializer)
        {
            this.Draw(signalStrength, channelCenterFreqMhz, cgColor, selectOn, isPacket, doFill, lineWidth, false, context, drawingSizeInitializer);
        }

        /// <summary>
        /// Draws an access point as a skewed rectangle over its channel width in MHz. When a group is
        /// selected, a compliance-hole access point gets the thicker outline.
        /// </summary>
        internal void DrawAccessPointSkewedRectangle(int signalStrength, float channelCenterFreqMhz, CGColor cgColor, bool selectOn, bool isComplianceHole, bool doFill, float channelWidthMhz, ICGContext context, DrawingSizeInitializer drawingSizeInitializer)
        {
            this.Draw(signalStrength, channelCenterFreqMhz, cgColor, selectOn, isComplianceHole, doFill, channelWidthMhz, false, context, drawingSizeInitializer);
        }

        /// <summary>
        /// The 802.11ac shape: the same skewed rectangle over the (wider) ac channel width.
        /// </summary>
        internal void DrawAccessPointAcSkewedRectangle(int signalStrength, float channelCenterFreqMhz, CGColor cgColor, bool selectOn, bool isComplianceHole, bool doFill, float channelWidthMhz, ICGContext context, DrawingSizeInitializer drawingSizeInitializer)
        {
            this.Draw(signalStrength, channelCenterFreqMhz, cgColor, selectOn, isComplianceHole, doFill, channelWidthMhz, false, context, drawingSizeInitializer);
        }

        /// <summary>
        /// Draws the network name with its left edge at the channel center, just above the shape's
        /// top, kept inside the margins, on the same black backdrop as DrawStringForGraph.
        /// </summary>
        internal void DrawWiFiLabelInTopLeftCorner(string msg, int signalStrength, float channelCenterFreqMhz, CGColor cgColor, ICGContext context, DrawingSizeInitializer drawingSizeInitializer)
        {
            // Refreshes _context and the scale fields before the code below reads them.
            base.Draw(context, drawingSizeInitializer);

            // A null name is drawn as an empty label.
            var attributedString = new NSAttributedString(msg ?? string.Empty,
                new CTStringAttributes
                {
                    ForegroundColorFromContext = true,
                    Font = new CTFont(_fontDictionaryProvider.ItsFontName, (nfloat)_fontDictionaryProvider.ItsFontSize)
                });
            var nsSize = attributedString.Size;

            var textX = _leftMargin + (channelCenterFreqMhz - _minHorizontalValue) * _pixelsPerPointHorizontal;
            // The label starts 4 points above the shape's top edge, which uses the same vertical
            // mapping without that offset.
            var textY = _bottomMargin + ((float)signalStrength - _minVerticalValue) * _pixelsPerPointVertical + 4;
            // The right edge is clamped first and the left edge second. When the label is wider
            // than the plot, the left margin wins and the text runs past the right margin.
            if (textX + nsSize.Width + 5 > _bounds.Width - _rightMargin)
                textX = _bounds.Width - _rightMargin - nsSize.Width - 5;
            if (textX - 5 < _leftMargin)
                textX = _leftMargin + 5;

            _context.TextPosition = new CGPoint(textX, textY);
            _context.ItsStrokeColor = cgColor;
            _context.ItsLineWidth = 1.0f;
            _context.ItsTextDrawingMode = CGTextDrawingMode.Fill;
            _context.SelectFont(_fontDictionaryProvider.ItsFontName, _fontDictionaryProvider.ItsFontSize, CGTextEncoding.MacRoman);

            // The box starts 4 points left of and below the text origin and is 7 points wider than
            // the measured text. Its height is half the text height plus 8. Filling it with opaque
            // black before stroking it in cgColor gives a colored frame around a black box.
            var labelBackdropRect = new CGRect(new CGPoint(textX - 4, textY - 4), new CGSize(nsSize.Width + 7, nsSize.Height / 2 + 8));
            _context.ItsFillColor = new CGColor(0.0f, 0.0f, 0.0f, 1.0f);
            _context.FillRect(labelBackdropRect);
            _context.StrokeRect(labelBackdropRect);

            _context.ItsFillColor = cgColor;
            _context.ShowText(attributedString.Value);
        }

        /// <summary>
        /// Here lineWidth is the channel width in MHz, not a stroke width; the stroke width comes
        /// from selectOn and isPacket. Example: center 2437 and width 20 give edges at 2427 and
        /// 2447, and top corners inset by 2 MHz at 2429 and 2445.
        /// </summary>
        private void Draw(int signalStrength, float channelCenterFreqMhz, CGColor cgColor, bool selectOn, bool isPacket, bool doFill, float lineWidth, bool useCurve, ICGContext context, DrawingSizeInitializer drawingSizeInitializer)
        {
            base.Draw(context, drawingSizeInitializer);

            var channelLeftEdgeFreq = channelCenterFreqMhz - lineWidth / 2.0f;
            var channelRightEdgeFreq = channelCenterFreqMhz + lineWidth / 2.0f;

            // Example: minimum -100, 3 pixels per unit, bottom margin 20 and signal -60 give top =
            // 40 * 3 + 20 = 140. The base sits 1 point above the bottom margin.
            var top = (signalStrength - _minVerticalValue) * _pixelsPerPointVertical + _bottomMargin;
            var bottom = _bottomMargin + 1;

            var centerFreqX = (channelCenterFreqMhz - _minHorizontalValue) * _pixelsPerPointHorizontal + _leftMargin;
            var leftChannelEdgeX = (channelLeftEdgeFreq - _minHorizontalValue) * _pixelsPerPointHorizontal + _leftMargin;
            var rightChannelEdgeX = (channelRightEdgeFreq - _minHorizontalValue) * _pixelsPerPointHorizontal + _leftMargin;

            var bottomLeft = new CGPoint(leftChannelEdgeX, bottom);
            var topLeft = new CGPoint(leftChannelEdgeX + 2 * _pixelsPerPointHorizontal, top);
            var topRight = new CGPoint(rightChannelEdgeX - 2 * _pixelsPerPointHorizontal, top);
            var bottomRight = new CGPoint(rightChannelEdgeX, bottom);
            // Despite its name, this point is the apex: it lies at the channel center, at the top
            // height.
            var bottomMiddle = new CGPoint(centerFreqX, top);

            _context.ItsStrokeColor = cgColor;
            // Only a selected view with isPacket set gets the 4-point outline; everything else
            // gets 2.
            if (selectOn && isPacket)
                _context.ItsLineWidth = 4;
            else
                _context.ItsLineWidth = 2;

            var mainPath = new CGPath();
            mainPath.MoveToPoint(bottomLeft);

            if (useCurve)
            {
                // Each curve uses one top corner for both of its control points. The outline rises
                // from the left base corner to the apex at the center and falls to the right base
                // corner.
                mainPath.AddCurveToPoint(topLeft, topLeft, bottomMiddle);
                mainPath.AddCurveToPoint(topRight, topRight, bottomRight);
            }
            else
            {
                mainPath.AddLines(new CGPoint[] { bottomLeft, topLeft, topRight, bottomRight });
            }

            _context.AddPath(mainPath);
            _context.StrokePath();

            // Fill
            if (doFill)
            {
                // The path is added again because stroking consumes the context's current path.
                // The fill uses the same color at 0.1 alpha and is painted after the outline.
                _context.AddPath(mainPath);
                var cgColorOpacity = new CGColor(cgColor, 0.1f);
                _context.ItsFillColor = cgColorOpacity;
                _context.FillPath();
            }
        }

        // draw ssid string in graph
        internal void DrawStringForGraph(string msg, int signalStrength, float channelCenterFreqMhz, CGColor cgColor, ICGContext context, DrawingSizeInitializer drawingSizeInitializer)
        {
            base.Draw(context, drawingSizeInitializer);

            // calculate length and height of text in points
            var attributedString = new NSAttributedString(msg,
                new CTStringAttributes
                {
                    ForegroundColorFromContext = true,
                    Font = new CTFont(_fontDictionaryProvider.ItsFontName, (nfloat)_fontDictionaryProvider.ItsFontSize)
                });

            var nsMsg = attributedString.Value;
            var nsSize = attributedString.Size;

            // Subtracting half the measured width centers the text on the channel frequency. The y
            // position is raised by half the text height above the signal level.
            var textCenterX = _leftMargin + (channelCenterFreqMhz - _minHorizontalValue) * _pixelsPerPointHorizontal - nsSize.Width / 2.0f;
            var textY = _bottomMargin + ((float)signalStrength - _minVerticalValue) * _pixelsPerPointVertical + nsSize.Height / 2.0f;

            // Both branches move the label one point at a time until it is 5 points clear of each
            // side margin. When it cannot clear both, the check that runs last wins. In this
            // branch that is the left check, so the left edge is kept; the else branch keeps the
            // right edge.
            if (_yAxisAlignment == NetworkGraphYAxisAlignmentEnum.AnyGhzBand)
            {
                while (textCenterX + nsSize.Width + 5 > _bounds.Width - _rightMargin)
                {
                    textCenterX -= 1;
                }

                while (textCenterX - 5 < _leftMargin)
                {
                    textCenterX += 1;
                }
            }
            else
            {
                while (textCenterX - 5 < _leftMargin)
                {
                    textCenterX += 1;
                }
                while (textCenterX + nsSize.Width + 5 > _bounds.Width - _rightMargin)
                {
                    textCenterX -= 1;
                }
            }



            _context.TextPosition = new CGPoint(textCenterX, textY);
            _context.ItsStrokeColor = cgColor;
            _context.ItsLineWidth = 1.0f;
            _context.ItsTextDrawingMode = CGTextDrawingMode.Fill;

            _context.SelectFont(_fontDictionaryProvider.ItsFontName, _fontDictionaryProvider.ItsFontSize, CGTextEncoding.MacRoman);
            _context.ItsAllowsSubpixelPositioningFlag = false;
            _context.ItsShouldSubpixelPositionFontsFlag = false;
            _context.ItsShouldAntialiasFlag = true;
            _context.ItsShouldSmoothFontsFlag = true;
            // Uses the same backdrop geometry as the corner label: 4 points out on the left and
            // bottom, text width plus 7, half the text height plus 8.
            var labelBackdropRect = new CGRect(new CGPoint(textCenterX - 4, textY - 4),
                                               new CGSize(nsSize.Width + 7, nsSize.Height / 2 + 8));

            _context.ItsFillColor = new CGColor(0.0f, 0.0f, 0.0f, 1.0f);
            _context.FillRect(labelBackdropRect);
            _context.StrokeRect(labelBackdropRect);

            _context.ItsFillColor = cgColor;
            _context.ShowText(nsMsg);
        }
    }
}
