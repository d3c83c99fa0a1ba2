/*
 * Draws a custom horizontal axis strip for the channel airtime chart: a line along the top of the
 * viewport, a short tick at each point's X, and the point's Y value as an integer label centred
 * under the tick. Labels are placed left to right. A label is skipped when it would run past the
 * right edge or come within 3 pixels of the previous drawn label.
 */
namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    using System.Windows;
    using System.Windows.Media;
    using RalnoVan.NetworksPresenter.Windows.Services;
    using NetworksPresenter.Windows.Services;
    using SciChart.Charting.Visuals.RenderableSeries;
    using SciChart.Data.Model;
    using SciChart.Drawing.Common;

    public class ChannelAirtimeBoxPlotAxisSeries : CustomRenderableSeries
    {
        protected override void Draw(
            IRenderContext2D renderContext,
            IRenderPassData renderPassData)
        {
            if (!(renderPassData.PointSeries is Point2DSeries))
            {
                return;
            }

            var textDataSeries = (Point2DSeries)renderPassData.PointSeries;
            if (textDataSeries == null)
            {
                return;
            }

            var xCalc = renderPassData.XCoordinateCalculator;

            using (var axis = renderContext.CreatePen(StaticColorService.ItsDefaultAxisColor, true, 2f))
            {
                renderContext.DrawLine(axis, new Point(0, 0), new Point(renderContext.ViewportSize.Width, 0));
            }

            double lastEndPositon = -1;

            for (int i = 0; i < textDataSeries.XValues.Count; i++)
            {
                // Holds the tick's horizontal pixel position, computed from the point's X value.
                var yValue = xCalc.GetCoordinate(textDataSeries.XValues[i]);
                DrawLine(renderContext, yValue, StaticColorService.ItsDefaultAxisColor);

                var formattedText = TextFormatting.FormatText((int)textDataSeries.YValues[i], new Typeface("Rubik"), 14, new SolidColorBrush(StaticColorService.ItsDefaultAxisColor));
                // Centres the label on the tick: a 21-pixel label at tick 100 spans 90 to 111.
                double startPosition = yValue - (int)(formattedText.Width / 2);
                double endPosition = startPosition + formattedText.Width;

                if (endPosition > renderContext.ViewportSize.Width)
                {
                    continue;
                }

                // If the label drawn before ends at 111, a label starting at 114 or earlier is
                // skipped. The initial -1 also skips any label starting at or left of 2 pixels.
                if (lastEndPositon + 3 >= startPosition)
                {
                    continue;
                }

                renderContext.DrawText(new Rect(new Point(startPosition, 3), new Point(endPosition, 25)), StaticColorService.ItsDefaultAxisColor, 14, formattedText.Text, new FontFamily("Rubik"), FontWeights.Normal, this.FontStyle);
                lastEndPositon = endPosition;
            }
        }

        /// <summary>
        /// Draws a 3.5-pixel tick downward from the axis line at the given X.
        /// </summary>
        private static void DrawLine(IRenderContext2D renderContext, double xCoord, Color color)
        {
            using (IPen2D pen = renderContext.CreatePen(color, true, 2f))
            {
                renderContext.DrawLine(pen, new Point(xCoord, 0), new Point(xCoord, 3.5));
            }
        }
    }
}
