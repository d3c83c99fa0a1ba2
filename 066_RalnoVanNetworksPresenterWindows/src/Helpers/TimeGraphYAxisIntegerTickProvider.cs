/*
 * Gives the time graph's Y axis exactly three major ticks: the data range's minimum, its maximum
 * and its rounded midpoint. It gives no minor ticks.
 */
using SciChart.Charting.Numerics.TickProviders;
using SciChart.Charting.Visuals.Axes;
using SciChart.Data.Model;
using System;
using System.Collections.Generic;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    public class TimeGraphYAxisIntegerTickProvider : NumericTickProvider
    {
        public override IList<double> GetMajorTicks(IAxisParams axis)
        {
            DoubleRange range = axis.DataRange as DoubleRange;
            List<double> realTicks = new List<double>();

            realTicks.Add(range.Min);
            realTicks.Add(range.Max);
            // Math.Round uses banker's rounding by default, so a range of 0 to 5 has midpoint 2.5,
            // which rounds to 2.
            realTicks.Add(Math.Round((range.Max + range.Min) / 2d));

            return realTicks;
        }

        public override IList<double> GetMinorTicks(IAxisParams axis)
        {
            return new List<double>();
        }
    }
}
