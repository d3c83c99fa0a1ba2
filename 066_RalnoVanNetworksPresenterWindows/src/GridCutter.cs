using System.Windows;
using RalnoVan.Inssider.Windows.Services;

namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// The band views' per-chart clipboard buttons: a picture of the grid around one chart.
    /// </summary>
    internal static class GridCutter
    {
        public static void CutAndCopyToClipboard(FrameworkElement grid)
        {
            ClipboardService.CopyImageToClipboard(grid);
        }
    }
}
