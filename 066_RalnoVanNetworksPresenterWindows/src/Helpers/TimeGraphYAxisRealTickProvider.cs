/*
 * Gives the time graph's Y axis three major ticks (minimum, maximum and exact midpoint of the data
 * range) and no minor ticks.
 */
using SciChart.Charting.Numerics.TickProviders;
using SciChart.Charting.Visuals.Axes;
using SciChart.Data.Model;
using System.Collections.Generic;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    public class TimeGraphYAxisRealTickProvider : NumericTickProvider
    {
        public override IList<double> GetMajorTicks(IAxisParams axis)
        {
            DoubleRange range = axis.DataRange as DoubleRange;
            List<double> realTicks = new List<double>();

            realTicks.Add(range.Min);
            realTicks.Add(range.Max);
            // The midpoint is not rounded, so a range of 0 to 5 yields ticks at 0, 5 and 2.5.
            realTicks.Add((range.Max + range.Min) / 2d);

            return realTicks;
        }

        public override IList<double> GetMinorTicks(IAxisParams axis)
        {
            return new List<double>();
        }
    }
}
