/*
 * Code-behind for a warning window that keeps a private selected flag, starting false.
 */
using System.Windows;

namespace RalnoVan.Inssider.Windows.Views
{
    public partial class ChannelSkipDataResetWarningView : Window
    {
        private bool _SelectedFlag = false;
    }
}
