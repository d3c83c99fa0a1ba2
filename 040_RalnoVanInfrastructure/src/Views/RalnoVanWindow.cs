using System.Windows;

namespace RalnoVan.Infrastructure.Views
{
    /// <summary>
    /// Shows the program's windows; written from its one caller, OuiUpdaterWindow.
    /// </summary>
    public static class RalnoVanWindow
    {
        /// <summary>
        /// Opens the window modally and returns its dialog result once it closes.
        /// </summary>
        public static bool? ShowDialog(Window window)
        {
            return window.ShowDialog();
        }
    }
}
