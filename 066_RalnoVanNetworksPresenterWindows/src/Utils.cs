using System.Windows;
using RalnoVan.Inssider.Windows.Services;

namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// The graph views' clipboard copy: a picture of the element as shown.
    /// </summary>
    internal static class Utils
    {
        public static void CopyToClipboard(FrameworkElement element)
        {
            ClipboardService.CopyImageToClipboard(element);
        }
    }
}
