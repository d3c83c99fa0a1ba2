/*
 * Formats minute offsets on a time axis: 0 becomes "now", 10 becomes "10 mins ago", and any other
 * value becomes "N mins". Cursor labels show the raw value.
 */
using SciChart.Charting.Visuals.Axes.LabelProviders;
using System;

namespace RalnoVan.NetworksPresenter.Windows.Helpers
{
    public class CommonTimeAxisLabelProvider : NumericLabelProvider
    {
        public override string FormatCursorLabel(IComparable dataValue)
        {
            return dataValue.ToString();
        }

        public override string FormatLabel(IComparable dataValue)
        {
            if (dataValue.ToString() == "0")
            {
                return "now";
            }
            // Only exactly 10 gets the "ago" suffix; 5 gives "5 mins".
            if (dataValue.ToString() == "10")
            { return dataValue.ToString() + " mins ago"; }
            return dataValue.ToString() + " mins";
        }
    }
}
