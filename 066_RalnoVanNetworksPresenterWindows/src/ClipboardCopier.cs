using System.Windows;
using RalnoVan.Inssider.Windows.Services;

namespace RalnoVan.NetworksPresenter.Windows
{
    /// <summary>
    /// The details and assessment views' table copies: the text, with a picture of the element
    /// when one is given (049 ClipboardService).
    /// </summary>
    internal static class ClipboardCopier
    {
        public static void Copy(string text, FrameworkElement element)
        {
            ClipboardService.CopyTableToClipboard(text, element);
        }

        public static void CopyToClipboard(string text, FrameworkElement element)
        {
            ClipboardService.CopyTableToClipboard(text, element);
        }
    }
}
