using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using RalnoVan.Helper;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{
    public partial class LinearDrawableData
    {
        private readonly TimelineCollectionDataSource _dataSource;
        private readonly float _minYValue;
        private readonly float _maxYValue;

        /// <summary>
        /// The older form: every line of a timeline collection (RSSI by time), drawn between the
        /// given value range once a size is known.
        /// </summary>
        public LinearDrawableData(TimelineCollectionDataSource dataSource, float minYValue, float maxYValue)
        {
            _points = new Point[0];
            _dataSource = dataSource;
            _minYValue = minYValue;
            _maxYValue = maxYValue;
        }

        /// <summary>
        /// Pixel points of one line of the collection, in time order, over the collection's window.
        /// </summary>
        public Point[] GetLinePoints(int lineIndex, SizeParameters sizeParameters)
        {
            var data = new SortedList<DateTime, float>();
            foreach (var reading in _dataSource.ItsTimeLines[lineIndex])
            {
                data[reading.Key] = reading.Value;
            }

            return new LinearDrawableData(sizeParameters, data, _dataSource.ItsEndTime, _dataSource.ItsTimeSpan, _maxYValue, _minYValue).ItsPoints;
        }

        /// <summary>
        /// Draws each line in its colour, in list order (so the last line lies on top); a selected
        /// line is drawn thicker.
        /// </summary>
        public BitmapSource GetBitmap(SizeParameters sizeParameters)
        {
            var drawingVisual = new DrawingVisual();
            using (var drawingContext = drawingVisual.RenderOpen())
            {
                for (int i = 0; i < _dataSource.ItsTimeLines.Count; i++)
                {
                    var lineColor = _dataSource.ItsLineColors[i];
                    var pen = new Pen(new SolidColorBrush(Color.FromArgb(lineColor.A, lineColor.R, lineColor.G, lineColor.B)), _dataSource.ItsSelectedStates[i] ? 3 : 1);
                    var points = GetLinePoints(i, sizeParameters);
                    for (int p = 1; p < points.Length; p++)
                    {
                        drawingContext.DrawLine(pen, points[p - 1], points[p]);
                    }
                }
            }

            var bitmap = new RenderTargetBitmap(sizeParameters.ItsWidth, sizeParameters.ItsHeight, sizeParameters.ItsDpiX, sizeParameters.ItsDpiY, PixelFormats.Pbgra32);
            bitmap.Render(drawingVisual);
            return bitmap;
        }
    }
}
