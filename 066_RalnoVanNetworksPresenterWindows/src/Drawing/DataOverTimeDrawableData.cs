/*
 * Collects time-series lines that share one time window and vertical range, and renders them into
 * a bitmap. Callers construct it with the window's end time, its length and the y range, add lines
 * with AddDrawableLine, then call GetBitmap. Each GetBitmap call redraws every stored line:
 * LinearDrawableData turns each line's samples into pixel points, and the points are stroked as
 * one open path.
 */
using System;
using System.Collections.Generic;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Diagnostics.CodeAnalysis;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
    public class DataOverTimeDrawableData
    {
        readonly private TimeSpan _timeSpan;
        private SizeParameters _sp;
        readonly private float _yAxisMin;
        readonly private float _yAxisMax;
        /// <summary>
        /// Lines are kept in the order they were added, and later lines are drawn over earlier
        /// ones.
        /// </summary>
        readonly private List<DataOverTimeLineDescriptor> _lineSeries;
        readonly private DateTime _xEndTime;

        /// <summary>
        /// Each line added later copies these window and range values, so every line shares one
        /// axis mapping.
        /// </summary>
        public DataOverTimeDrawableData(TimeSpan timeSpan, DateTime xEndTime, float yAxisMin, float yAxisMax)
        {
            _timeSpan = timeSpan;
            _yAxisMax = yAxisMax;
            _lineSeries = new List<DataOverTimeLineDescriptor>();
            _xEndTime = xEndTime;
            _yAxisMin = yAxisMin;
        }

        public BitmapSource GetBitmap(SizeParameters sp)
        {
            // RenderTargetBitmap needs a positive pixel size, so for an empty or negative area no
            // image is made and the caller gets null.
            if (sp.ItsWidth <= 0 || sp.ItsHeight <= 0 )
            {
                return null;
            }
            var drawingVisual = ConvertToDrawingVisual(sp);
            // The bitmap uses the scaled pixel size and DPI from SizeParameters, and it is not
            // frozen here.
            RenderTargetBitmap target = new RenderTargetBitmap(sp.ItsWidth, sp.ItsHeight, sp.ItsDpiX, sp.ItsDpiY, PixelFormats.Pbgra32);
            target.Render(drawingVisual);
            return target;
        }

        private DrawingVisual ConvertToDrawingVisual(SizeParameters sp)
        {
            var drawingVisual = new DrawingVisual();
            // An InvalidOperationException thrown while drawing is swallowed, and the visual is
            // still returned with whatever was drawn before it.
            try
            {

                // Leaving the using block closes the context, which commits the drawing to the
                // visual.
                using (var drawingVisualContext = drawingVisual.RenderOpen())
                {
                    DrawLines(drawingVisualContext, sp, _lineSeries);
                }
            }
            catch (InvalidOperationException)
            {
            }
            return drawingVisual;
        }

        private void DrawLines(DrawingContext drawingContext, SizeParameters sp, List<DataOverTimeLineDescriptor> lineSeries)
        {
            if (lineSeries == null)
            {
                return;
            }
            foreach (var lineSeriesUnit in lineSeries)
            {
                DrawLines(drawingContext, sp, lineSeriesUnit);
            }
        }

        private void DrawLines(DrawingContext drawingContext, SizeParameters sp, DataOverTimeLineDescriptor lineSeriesUnit)
        {
            // A series with no samples is skipped; without this check ItsPoints[0] below would be
            // out of range.
            if (lineSeriesUnit.ItsData.Count == 0)
            {
                return;
            }

            // LinearDrawableData takes the maximum before the minimum, matching the argument order
            // here.
            LinearDrawableData linearDrawableData = new LinearDrawableData(sp, lineSeriesUnit.ItsData, lineSeriesUnit.ItsEndTimeStamp, lineSeriesUnit.ItsTimeSpan,
                lineSeriesUnit.ItsYAxisMax, lineSeriesUnit.ItsYAxisMin);
            // The figure is stroked but left open, so the last point is not joined back to the
            // first.
            PolyLineSegment polyLineSegment = new PolyLineSegment(linearDrawableData.ItsPoints, true);
            var roadRightEdgePathFigure = new PathFigure(linearDrawableData.ItsPoints[0],
                new List<PathSegment> { polyLineSegment }, false);
            PathGeometry pathGeometry = new PathGeometry(new[] { roadRightEdgePathFigure });
            Pen pen = new Pen(lineSeriesUnit.ItsBrush, lineSeriesUnit.ItsLineWidth);
            pen.DashStyle = lineSeriesUnit.ItsDashStyle;
            // The null brush means no fill, so only the pen's line is drawn.
            drawingContext.DrawGeometry(null, pen, pathGeometry);
        }

        /// <summary>
        /// The descriptor keeps a reference to the same SortedList, so changes made to it before
        /// GetBitmap show in the drawing.
        /// </summary>
        public void AddDrawableLine(SortedList<DateTime, float> data, SolidColorBrush brush,
            DashStyle dashStyle, double lineWidth = 3)
        {
            DataOverTimeLineDescriptor item = new DataOverTimeLineDescriptor
            {
                ItsData = data,
                ItsBrush = brush,
                ItsSize = _sp,
                ItsTimeSpan = _timeSpan,
                ItsEndTimeStamp = _xEndTime,
                ItsDashStyle = dashStyle,
                ItsLineWidth = lineWidth,
                ItsYAxisMin = _yAxisMin,
                ItsYAxisMax = _yAxisMax,
            };

            _lineSeries.Add(item);
        }
    }
}
