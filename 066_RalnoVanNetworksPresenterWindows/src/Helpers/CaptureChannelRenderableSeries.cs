/*
 * Renders a strip of labelled bars for a chart series whose points carry an X value, a Y row
 * position and a Y1 state code. Draw first groups consecutive points that share a Y1 value into
 * runs. It stores each run's pixel corners and its code in two parallel lists. It then paints each
 * run as a 16-pixel-tall bar on the row given by the last point's Y. Each bar is then labelled
 * with GetChannelText, labelled with the raw number when the code is not a defined
 * ChannelSweepState, or overlaid with tiled diagonal stripes when the code is Sweeping.
 */
namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    using RalnoVan.WiFi.Core.Enums;
    using NetworksPresenter.Windows.Services;
    using SciChart.Charting.Model.ChartSeries;
    using SciChart.Charting.Numerics.CoordinateCalculators;
    using SciChart.Charting.Visuals.RenderableSeries;
    using SciChart.Data.Model;
    using SciChart.Drawing.Common;
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;

    public class CaptureChannelRenderableSeries : CustomRenderableSeries
    {
        protected override void Draw(
            IRenderContext2D renderContext,
            IRenderPassData renderPassData)
        {
            // The base drawing happens first, so the bars and labels below are painted over it.
            base.Draw(renderContext, renderPassData);

            if (!(renderPassData.PointSeries is XyyPoint2DSeries))
            {
                return;
            }

            var xyyPointSeries = (XyyPoint2DSeries)renderPassData.PointSeries;
            if (xyyPointSeries == null)
            {
                return;
            }

            ICoordinateCalculator<double> xCalc = renderPassData.XCoordinateCalculator;
            ICoordinateCalculator<double> yCalc = renderPassData.YCoordinateCalculator;

            // Each entry holds the top-left and bottom-right pixel corners of one run's bar;
            // highlighsAt holds that run's Y1 code at the same index.
            List<Tuple<Point, Point>> points = new List<Tuple<Point, Point>>();
            List<double> highlighsAt = new List<double>();

            // Every bar sits on one row: the Y value of the last point, not each point's own Y.
            double yBar = xyyPointSeries.YValues[xyyPointSeries.Count - 1];
            for (int i = 0; i < xyyPointSeries.Count; i++)
            {
                int nextPoint = i;
                // Advances nextPoint to the first index whose Y1 differs from point i, stopping at
                // the last index. For Y1 = [3,3,3,7,7], i = 0 stops at 3 and i = 3 stops at 4.
                while (xyyPointSeries.Y1Values[nextPoint] == xyyPointSeries.Y1Values[i] && nextPoint < xyyPointSeries.Count - 1)
                {
                    nextPoint++;
                }

                // A run spans X[i] to X[nextPoint - 1]. In the example the first bar covers
                // X[0]..X[2], while the second covers only X[3] and so has no width. A run of one
                // point gives a zero-width bar, which the drawing loop drops.
                if (nextPoint > i)
                {
                    double xValue = xyyPointSeries.XValues[i];
                    double wBar = xyyPointSeries.XValues[nextPoint - 1];

                    double left = xCalc.GetCoordinate(xValue);
                    double top = yCalc.GetCoordinate(yBar) - 8;
                    // Holds the bar's right edge in pixels, not a width, pulled in by 1.5 so
                    // neighbouring bars keep a gap.
                    double width = xCalc.GetCoordinate(wBar) - 1.5;
                    // Together with top, this places the bar 8 pixels above and below the row's Y
                    // coordinate, matching the 16-pixel height that GetGradientBrush draws.
                    double height = yCalc.GetCoordinate(yBar) + 8;

                    points.Add(new Tuple<Point, Point>(new Point(left, top), new Point(width, height)));
                    highlighsAt.Add(xyyPointSeries.Y1Values[i]);
                }

                // Combined with the loop's i++, the next run starts at nextPoint.
                i = Math.Max(i, nextPoint - 1);
            }

            for (int i = 0; i < points.Count; i++)
            {
                Point position = points[i].Item1;
                Point size = points[i].Item2;

                double highlight = highlighsAt[i];
                // Skips bars whose right edge is not past their left edge, such as single-point
                // runs after the 1.5-pixel pull-in.
                if (size.X - position.X <= 0)
                {
                    continue;
                }

                SolidColorBrush solidBrush = new SolidColorBrush(this.Stroke);
                LinearGradientBrush gradientBrush = new LinearGradientBrush();
                // Only the last bar keeps the series Stroke colour; every earlier bar gets a fixed
                // dark grey.
                if (i < points.Count - 1)
                {
                    solidBrush = new SolidColorBrush(Color.FromArgb(255, 76, 81, 92));
                }

                // PerPrimitive mapping stretches the brush's drawing over each filled rectangle.
                DrawingBrush backgroundBrush = GetGradientBrush(position, size, solidBrush, 0);
                using (var textureBrush = renderContext.CreateBrush(backgroundBrush, 1.0, TextureMappingMode.PerPrimitive))
                {
                    renderContext.FillRectangle(textureBrush, position, size, 0);
                }

                // The Y1 value is read as a ChannelSweepState code; undefined codes fall back to
                // printing the number itself.
                ChannelSweepState channelState = (ChannelSweepState)highlight;
                if (!Enum.IsDefined(typeof(ChannelSweepState), channelState))
                {
                    renderContext.DrawText(
                        new Rect(position, size), Colors.White, 12, highlight.ToString(), new FontFamily("Rubik"), FontWeights.SemiBold, this.FontStyle);
                }
                else if (channelState == ChannelSweepState.Sweeping)
                {
                    GeometryGroup pathGeometry = new GeometryGroup();

                    DrawingGroup drawingGroup = new DrawingGroup();
                    DrawingBrush highlightBrush = new DrawingBrush();

                    // One skewed 5-by-4 rectangle forms the stripe that the tiled brush repeats.
                    pathGeometry.Children.Add(new RectangleGeometry(new Rect(5, 0, 5, 4), 0, 0, new SkewTransform(50, 0, 0, 0)));
                    gradientBrush.StartPoint = new Point(0, 0);
                    gradientBrush.EndPoint = new Point(1, 0);
                    gradientBrush.GradientStops.Add(new GradientStop(Color.FromArgb(110, 230, 230, 230), 0.7));
                    GeometryDrawing geometryDrawing = new GeometryDrawing(gradientBrush, null, pathGeometry);

                    drawingGroup.Children.Add(geometryDrawing);
                    highlightBrush.Drawing = drawingGroup;

                    // The viewport is a fraction of the bar width, so each tile is about 30 pixels
                    // wide: a 300-pixel bar gives 0.1 and ten stripes.
                    double scaler = 30 / (size.X - position.X);
                    highlightBrush.Viewport = new Rect(i < points.Count - 1 ? 0 : 0 - 0, 0, scaler, 1);
                    highlightBrush.TileMode = TileMode.Tile;

                    using (var highlightTextureBrush = renderContext.CreateBrush(highlightBrush, 1.0, TextureMappingMode.PerPrimitive))
                    {
                        renderContext.FillRectangle(highlightTextureBrush, position, size, 0);
                    }
                }
                else
                {
                    var text = GetChannelText(channelState);
                    renderContext.DrawText(
                        new Rect(position, size), Colors.White, 12, text, new FontFamily("Rubik"), FontWeights.SemiBold, this.FontStyle);
                }
            }
        }

        /// <summary>
        /// Maps a defined state to its band label. Any defined member without a case, such as
        /// Sweeping, which Draw handles separately, yields an empty string.
        /// </summary>
        private string GetChannelText(ChannelSweepState channelState)
        {
            switch (channelState)
            {
                case ChannelSweepState.None:
                    return "N/A";
                case ChannelSweepState.Band24:
                    return "2.4 GHz";
                case ChannelSweepState.Band5:
                    return "5 GHz";
                case ChannelSweepState.Band5L:
                    return "Lower 5 GHz";
                case ChannelSweepState.Band5M:
                    return "Middle 5 GHz";
                case ChannelSweepState.Band5U:
                    return "Upper 5 GHz";
                case ChannelSweepState.Band6:
                    return "6 GHz";
                case ChannelSweepState.Unii5:
                    return "UNII-5 (6 GHz)";
                case ChannelSweepState.Unii6:
                    return "UNII-6 (6 GHz)";
                case ChannelSweepState.Unii7:
                    return "UNII-7 (6 GHz)";
                case ChannelSweepState.Unii8:
                    return "UNII-8 (6 GHz)";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Builds a brush holding one rectangle as wide as the bar and 16 pixels tall, filled with
        /// the given solid brush. The top argument is used as the corner radius, and Draw passes 0
        /// for square corners.
        /// </summary>
        private DrawingBrush GetGradientBrush(Point position, Point size, SolidColorBrush backgroundBrush, double top = 0)
        {
            var pathGeometry = new GeometryGroup();
            var drawingGroup = new DrawingGroup();
            var drawingBrush = new DrawingBrush();

            pathGeometry.Children.Add(new RectangleGeometry(new Rect(0, 0, size.X - position.X, 16), top, top));

            GeometryDrawing geometryDrawing = new GeometryDrawing(backgroundBrush, null, pathGeometry);

            drawingGroup.Children.Add(geometryDrawing);
            drawingBrush.Drawing = drawingGroup;
            return drawingBrush;
        }
    }
}
