/*
 * Base class for the graph drawers. Subclasses choose which networks to plot and call
 * DrawArchForBssidStyle, which draws each network's outline and then its label onto the view
 * context. Pixel positions come from the canvas calculator, and the points calculator built in the
 * constructor is given the same calculator, so shapes and labels share one frequency and signal
 * scale. The font is set once and used for every label.
 */
using System.Collections.Generic;
using System.Drawing;
using RalnoVan.Helper;
using RalnoVan.Interface;
using RalnoVan.WiFi.Models;

namespace RalnoVan.Drawing
{
    public abstract class NetworksDrawer
    {
        private readonly Font _font;
        /// <summary>
        /// Internal rather than private, so derived drawers can test visibility and look up
        /// decorated radios through the same instances the base class draws with.
        /// </summary>
        internal ICanvasPixelsCalculator _canvasPixelsCalculator;
        internal IDecoratedWiFiDataProvider _decoratedWiFiDataProvider;
        private readonly NetworkDrawingPointsCalculator _networkDrawingPointsCalculator;

        public abstract void DrawNetworks(IViewContext viewContext, IEnumerable<IWifiTableRow> wifiTableData);

        protected NetworksDrawer(Font font,
            ICanvasPixelsCalculator canvasPixelsCalculator,
            IDecoratedWiFiDataProvider decoratedWiFiDataProvider)
        {
            _font = font;
            _canvasPixelsCalculator = canvasPixelsCalculator;
            _decoratedWiFiDataProvider = decoratedWiFiDataProvider;
            _networkDrawingPointsCalculator = new NetworkDrawingPointsCalculator(canvasPixelsCalculator);
        }

        protected void DrawArchForBssidStyle(IViewContext context, IDrawableNetwork drawableNetwork)
        {
            // B-style networks get a smooth dome curve, and all others get the angular ziggurat
            // outline. The label is drawn afterwards in both cases, so it sits on top of the
            // shape.
            if (drawableNetwork.NetworkIsBStyle())
                DrawNetworkArch(context, drawableNetwork);
            else
                DrawRectangleArch(context, drawableNetwork);

            DrawSsidLabel(context, drawableNetwork);
        }

        #region Drawing Methods

        void DrawSsidLabel(IViewContext Context, IDrawableNetwork drawableNetwork)
        {
            var LabelString = drawableNetwork.GetNetworkLabel();
            var MeasuringString = LabelString;

            var LabelStringSize = Context.MeasureString(MeasuringString, _font);
            // The box top sits 1.2 text heights above the y the calculator gives for the signal.
            // For example, a signal y of 200 and a text height of 15 put it at 182, truncated to
            // an int.
            var LabelStringYBottom = (int)(_canvasPixelsCalculator.CalcNetworkHeightInPixels(Context.ItsRectangle, drawableNetwork.ItsSignal) - LabelStringSize.Height * 1.2);
            // Centres the label on the centre frequency. A centre pixel of 300 and a text width of
            // 40 give a left edge of 280, and the 2-pixel padding on each side makes the box span
            // 278 to 322.
            var LabelStringXLeft = _canvasPixelsCalculator.PixelAtMhz(Context.ItsRectangle, drawableNetwork.ItsCenterFrequency) - (int)(LabelStringSize.Width / 2);
            using (var labelBackgroundBrush = new SolidBrush(Context.ItsColorScheme.ItsOverlayFillColor))
                Context.FillRectangle(labelBackgroundBrush, LabelStringXLeft - 2, LabelStringYBottom,
                    LabelStringSize.Width + 4, LabelStringSize.Height + 1);
            using (var labelOutlinePen = new Pen(drawableNetwork.ItsColor))
            {
                labelOutlinePen.DashStyle = GetDashStyleBasedOnNetworkSecurity(drawableNetwork);
                labelOutlinePen.Width = 1;

                Context.DrawRectangle(labelOutlinePen, LabelStringXLeft - 2, LabelStringYBottom,
                    LabelStringSize.Width + 4, LabelStringSize.Height + 1);
            }

            using (var labelTextBrush = new SolidBrush(Context.ItsColorScheme.ItsForeColor))
                Context.DrawString(LabelString, _font, labelTextBrush, LabelStringXLeft, LabelStringYBottom + 2);
        }

        /// <summary>
        /// Maps the security string to the line style used by both the label box and the outline:
        /// "Personal" gives dotted, "Enterprise" gives dashed, and anything else, including an
        /// empty string, gives solid. Matching is exact and case-sensitive.
        /// </summary>
        internal static System.Drawing.Drawing2D.DashStyle GetDashStyleBasedOnNetworkSecurity(IDrawableNetwork x)
        {
            switch (x.ItsSecurityString)
            {
                case "Personal":
                    return System.Drawing.Drawing2D.DashStyle.Dot;
                case "Enterprise":
                    return System.Drawing.Drawing2D.DashStyle.Dash;
                default:
                    return System.Drawing.Drawing2D.DashStyle.Solid;

            }
        }

        void DrawNetworkArch(IViewContext Context, IDrawableNetwork drawableNetwork)
        {


            var domePoints = _networkDrawingPointsCalculator.CalculateDomePoints(Context.ItsRectangle, drawableNetwork);

            DrawOutlinedLines(Context, GetDashStyleBasedOnNetworkSecurity(drawableNetwork), domePoints, drawableNetwork.ItsColor);
        }

        static void DrawOutlinedLines(IViewContext Context, System.Drawing.Drawing2D.DashStyle lineStyle, PointF[] domePoints, Color color)
        {
            using (var p = new Pen(color, 2) { DashStyle = lineStyle })
                Context.DrawCurve(p, domePoints, 1f);
        }
        void DrawRectangleArch(IViewContext Context, IDrawableNetwork drawableNetwork)
        {
            var zigguratPoints = _networkDrawingPointsCalculator.CalculateZigguratPoints(Context.ItsRectangle, drawableNetwork);
            DrawSolidLinesWithWhiteOutline(Context, GetDashStyleBasedOnNetworkSecurity(drawableNetwork), zigguratPoints, drawableNetwork.ItsColor);
        }

        static void DrawSolidLinesWithWhiteOutline(IViewContext Context, System.Drawing.Drawing2D.DashStyle lineStyle, PointF[] zigguratPoints, Color color)
        {
            // Draws the points twice with one pen. The first pass is 4 pixels wide in white with
            // round joins; the pen is then narrowed to 2 pixels with the network color and dash
            // style, so the colored line shows a white border.
            using (var p = new Pen(Color.White, 4))
            {
                p.LineJoin = System.Drawing.Drawing2D.LineJoin.Round;
                Context.DrawLines(p, zigguratPoints);
                p.Width = 2;
                p.Color = color;
                p.DashStyle = lineStyle;
                Context.DrawLines(p, zigguratPoints);
            }
        }

        #endregion
    }
}
