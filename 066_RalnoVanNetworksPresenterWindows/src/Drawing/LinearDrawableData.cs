/*
 * Maps time-stamped samples to pixel points for a window that ends at endTime and lasts timeSpan.
 * Samples outside the window get x values outside the width and are not clipped here.
 */
using System;
using System.Windows;
using System.Collections.Generic;

namespace RalnoVan.NetworksPresenter.Windows.Drawing
{

    public partial class LinearDrawableData
    {
        readonly private Point[] _points;

        public Point[] ItsPoints
        {
            get { return _points; }
        }

        public LinearDrawableData(SizeParameters sizeParameters, SortedList<DateTime, float> data, DateTime endTime, TimeSpan timeSpan, float maxYValue, float minYValue)
        {
            _points = new Point[data.Count];

            var timeSpanMillseconds = (double)(timeSpan.TotalMilliseconds);
            // Example: a width of 300 over a 60 s window gives 0.005 pixels per ms, so a sample 30
            // s after the start lands at x = 150.
            var horzDistanceScale = sizeParameters.ItsWidth / timeSpanMillseconds;

            var yScale = sizeParameters.ItsHeight / (maxYValue - minYValue);

            int index = 0;

            var startTime = endTime - timeSpan;
            foreach (var dataPoint in data)
            {
                var ptSpan = dataPoint.Key - startTime;
                var midpoint = (int)(ptSpan.TotalMilliseconds * horzDistanceScale);
                // Screen y grows downward, so larger values sit higher. With a height of 100, a
                // range of 0 to 50 and a value of 10: 95 - 10*2 = 75.
                var value = (sizeParameters.ItsHeight - 5) - ((dataPoint.Value - minYValue) * yScale);
                _points[index++] = new Point(midpoint, value);
            }
        }
    }
}
