/*
 * For each time graph type, supplies the title text, the minimum and maximum values, and the WPF
 * Color to draw with.
 */
using RalnoVan.Inssider.Windows.Enums;
using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Interfaces
{
    public interface ITimeGraphDesignProvider
    {
        string GetTimeGraphTitle(TimeGraphsType timeGraphsType);
        double GetTimeGraphMinValue(TimeGraphsType timeGraphsType);
        double GetTimeGraphMaxValue(TimeGraphsType timeGraphsType);
        Color GetTimeGraphColor(TimeGraphsType timeGraphsType);
    }
}
