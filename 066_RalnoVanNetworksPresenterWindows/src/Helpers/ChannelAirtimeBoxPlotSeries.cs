/*
 * Draws a box plot of airtime per channel. Each point gets a filled box from the lower to the
 * upper quartile, whiskers from the box to the minimum and maximum, and short caps at the whisker
 * ends. Box width is set in chart X units and grows for channels that
 * Helper.GetUpperBandFromCenterChannel places in Band5 or Band6. GetAirtimeColor picks one colour
 * for the box and its lines from the median and the upper quartile.
 */
namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    using RalnoVan.Infrastructure;
    using RalnoVan.NetworksPresenter.Windows.Services;
    using RalnoVan.WiFi.Core.Enums;
    using NetworksPresenter.Windows.Services;
    using System.Windows;
    using System.Windows.Media;
    using SciChart.Charting.Model.DataSeries;
    using SciChart.Charting.Visuals.RenderableSeries;
    using SciChart.Drawing.Common;

    public class ChannelAirtimeBoxPlotSeries : CustomRenderableSeries
    {
        protected override void Draw(
            IRenderContext2D renderContext,
            IRenderPassData renderPassData)
        {
            if (!(renderPassData.PointSeries is BoxPointSeries))
            {
                return;
            }

            var xyPointSeries = (BoxPointSeries)renderPassData.PointSeries;
            if (xyPointSeries == null)
            {
                return;
            }

            var xValues = xyPointSeries.XValues;
            var xCalc = renderPassData.XCoordinateCalculator;
            var yCalc = renderPassData.YCoordinateCalculator;

            for (int i = 0; i < xValues.Count; i++)
            {
                var xValue = xValues[i];

                var yBot = xyPointSeries.MinimumValues[i];
                var yMedian = xyPointSeries.YValues[i];
                var yTop = xyPointSeries.MaximumValues[i];
                var yHigh = xyPointSeries.UpperQuartileValues[i];
                var yLow = xyPointSeries.LowerQuartileValues[i];

                // Points with no interquartile spread draw nothing, not even whiskers.
                if (yHigh - yLow <= 0)
                {
                    continue;
                }

                double x = xCalc.GetCoordinate(xValue);

                double topPos = yCalc.GetCoordinate(yTop);
                double highPos = yCalc.GetCoordinate(yHigh);
                double lowPos = yCalc.GetCoordinate(yLow);
                double botPos = yCalc.GetCoordinate(yBot);

                // Width is in X-axis units, not pixels, so boxes scale with zoom: 3 by default, 9
                // for Band5 or Band6 channels.
                float barWidth = 3f;

                if (Helper.GetUpperBandFromCenterChannel((float)xValue) == ChannelBand.Band5)
                {
                    barWidth = 9;
                }
                else
                {
                    if (Helper.GetUpperBandFromCenterChannel((float)xValue) == ChannelBand.Band6)
                    {
                        barWidth = 9;
                    }
                }

                // With X at 36 and width 9, the box spans 31.5 to 40.5 and the caps 33.75 to
                // 38.25, each converted to pixels.
                var pt1 = new Point(xCalc.GetCoordinate(xValue - barWidth / 2), lowPos);
                var pt2 = new Point(xCalc.GetCoordinate(xValue + barWidth / 2), highPos);
                double capLeft = xCalc.GetCoordinate(xValue - barWidth / 4);
                double capRight = xCalc.GetCoordinate(xValue + barWidth / 4);

                // Brush and pen share one colour and are disposed after this point's shapes are
                // drawn.
                using (var textureBrush = renderContext.CreateBrush(this.GetAirtimeColor(yMedian, yHigh)))
                {
                    using (var pen = renderContext.CreatePen(this.GetAirtimeColor(yMedian, yHigh), true, 1f))
                    {
                        // Shapes are drawn in the order upper whisker, top cap, box, lower
                        // whisker, bottom cap. The whiskers start at the box edges, so the box
                        // need not cover them.
                        renderContext.DrawLine(pen, new Point(x, highPos), new Point(x, topPos));
                        renderContext.DrawLine(pen, new Point(capLeft, topPos), new Point(capRight, topPos));
                        renderContext.FillRectangle(textureBrush, pt1, pt2, 0);
                        renderContext.DrawLine(pen, new Point(x, lowPos), new Point(x, botPos));
                        renderContext.DrawLine(pen, new Point(capLeft, botPos), new Point(capRight, botPos));
                    }
                }
            }
        }

        /// <summary>
        /// The median is checked first. A median of 25 gives the high colour whatever the quartile;
        /// a median of 15 with an upper quartile of 25 gives the mid colour; both at or below 20
        /// give the low colour.
        /// </summary>
        private Color GetAirtimeColor(double median, double upperQuartile)
        {
            if (median > 20)
            {
                return StaticColorService.ItsAirtimeBoxPlotHighUsageColor;
            }

            if (upperQuartile > 20)
            {
                return StaticColorService.ItsAirtimeBoxPlotMidUsageColor;
            }

            return StaticColorService.ItsAirtimeBoxPlotLowUsageColor;
        }
    }
}
