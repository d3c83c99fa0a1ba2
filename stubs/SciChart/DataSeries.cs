// Stand-in for SciChart (not served by any registry here): charts hold their data and settings; nothing is drawn.
using System;
using System.Collections.Generic;
using SciChart.Data.Model;

namespace SciChart.Charting.Model.DataSeries
{
    public interface IDataSeries
    {
        string SeriesName { get; set; }

        int Count { get; }

        void Clear();
    }

    /// <summary>
    /// Holds X values in order; a point whose X is below the last one is refused unless
    /// AcceptsUnsortedData is set.
    /// </summary>
    public abstract class DataSeries<TX, TY> : IDataSeries
    {
        private readonly List<TX> _xValues = new List<TX>();
        private readonly List<TY> _yValues = new List<TY>();

        public string SeriesName { get; set; }

        public bool AcceptsUnsortedData { get; set; }

        public IList<TX> XValues
        {
            get { return _xValues; }
        }

        public IList<TY> YValues
        {
            get { return _yValues; }
        }

        public int Count
        {
            get { return _xValues.Count; }
        }

        public virtual void Clear()
        {
            _xValues.Clear();
            _yValues.Clear();
        }

        /// <summary>Removes every point whose X is below the given value.</summary>
        public void Trim(TX oldest)
        {
            for (int i = _xValues.Count - 1; i >= 0; i--)
            {
                if (Comparer<TX>.Default.Compare(_xValues[i], oldest) < 0)
                {
                    RemovePointAt(i);
                }
            }
        }

        protected virtual void RemovePointAt(int index)
        {
            _xValues.RemoveAt(index);
            _yValues.RemoveAt(index);
        }

        protected void AppendXy(TX x, TY y)
        {
            if (!AcceptsUnsortedData && _xValues.Count > 0 && Comparer<TX>.Default.Compare(x, _xValues[_xValues.Count - 1]) < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(x), "X values must be appended in ascending order unless AcceptsUnsortedData is set.");
            }

            _xValues.Add(x);
            _yValues.Add(y);
        }
    }

    public class XyDataSeries<TX, TY> : DataSeries<TX, TY>
    {
        public void Append(TX x, TY y)
        {
            AppendXy(x, y);
        }
    }

    public class XyyDataSeries<TX, TY> : DataSeries<TX, TY>
    {
        private readonly List<TY> _y1Values = new List<TY>();

        public IList<TY> Y1Values
        {
            get { return _y1Values; }
        }

        public void Append(TX x, TY y, TY y1)
        {
            AppendXy(x, y);
            _y1Values.Add(y1);
        }

        public override void Clear()
        {
            base.Clear();
            _y1Values.Clear();
        }

        protected override void RemovePointAt(int index)
        {
            base.RemovePointAt(index);
            _y1Values.RemoveAt(index);
        }
    }

    /// <summary>Box plots: the median is the Y value.</summary>
    public class BoxPlotDataSeries<TX, TY> : DataSeries<TX, TY>
    {
        private readonly List<TY> _minimumValues = new List<TY>();
        private readonly List<TY> _lowerQuartileValues = new List<TY>();
        private readonly List<TY> _upperQuartileValues = new List<TY>();
        private readonly List<TY> _maximumValues = new List<TY>();

        public IList<TY> MinimumValues
        {
            get { return _minimumValues; }
        }

        public IList<TY> LowerQuartileValues
        {
            get { return _lowerQuartileValues; }
        }

        public IList<TY> UpperQuartileValues
        {
            get { return _upperQuartileValues; }
        }

        public IList<TY> MaximumValues
        {
            get { return _maximumValues; }
        }

        public void Append(TX x, TY median, TY minimum, TY lowerQuartile, TY upperQuartile, TY maximum)
        {
            AppendXy(x, median);
            _minimumValues.Add(minimum);
            _lowerQuartileValues.Add(lowerQuartile);
            _upperQuartileValues.Add(upperQuartile);
            _maximumValues.Add(maximum);
        }

        public override void Clear()
        {
            base.Clear();
            _minimumValues.Clear();
            _lowerQuartileValues.Clear();
            _upperQuartileValues.Clear();
            _maximumValues.Clear();
        }

        protected override void RemovePointAt(int index)
        {
            base.RemovePointAt(index);
            _minimumValues.RemoveAt(index);
            _lowerQuartileValues.RemoveAt(index);
            _upperQuartileValues.RemoveAt(index);
            _maximumValues.RemoveAt(index);
        }
    }

    /// <summary>The box plot points as the chart's render pass sees them.</summary>
    public class BoxPointSeries : Point2DSeries
    {
        public IList<double> MinimumValues { get; } = new List<double>();

        public IList<double> LowerQuartileValues { get; } = new List<double>();

        public IList<double> UpperQuartileValues { get; } = new List<double>();

        public IList<double> MaximumValues { get; } = new List<double>();
    }
}
