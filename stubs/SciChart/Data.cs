// Stand-in for SciChart (not served by any registry here): charts hold their data and settings; nothing is drawn.
using System;
using System.Collections.Generic;

namespace SciChart.Data.Model
{
    /// <summary>A range of axis values.</summary>
    public interface IRange
    {
    }

    public class DoubleRange : IRange
    {
        public DoubleRange()
        {
        }

        public DoubleRange(double min, double max)
        {
            Min = min;
            Max = max;
        }

        public double Min { get; set; }

        public double Max { get; set; }
    }

    public class DateRange : IRange
    {
        public DateRange(DateTime min, DateTime max)
        {
            Min = min;
            Max = max;
        }

        /// <summary>A new range from today's midnight to the next.</summary>
        public static DateRange Today
        {
            get { return new DateRange(DateTime.Today, DateTime.Today.AddDays(1)); }
        }

        public DateTime Min { get; set; }

        public DateTime Max { get; set; }

        public void SetMinMax(DateTime min, DateTime max)
        {
            Min = min;
            Max = max;
        }
    }

    /// <summary>The points of one series as the chart's render pass sees them.</summary>
    public interface IPointSeries
    {
        int Count { get; }
    }

    public class Point2DSeries : IPointSeries
    {
        public IList<double> XValues { get; } = new List<double>();

        public IList<double> YValues { get; } = new List<double>();

        public int Count
        {
            get { return XValues.Count; }
        }
    }

    public class XyyPoint2DSeries : Point2DSeries
    {
        public IList<double> Y1Values { get; } = new List<double>();
    }
}
