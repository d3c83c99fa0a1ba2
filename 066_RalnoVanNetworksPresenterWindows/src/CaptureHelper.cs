using System.Windows;
using RalnoVan.Inssider.Windows.Services;

namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// The over-time graphs' clipboard button: a picture of the graph as shown.
    /// </summary>
    internal static class CaptureHelper
    {
        public static void SaveVisual(FrameworkElement visual)
        {
            ClipboardService.CopyImageToClipboard(visual);
        }
    }
}
