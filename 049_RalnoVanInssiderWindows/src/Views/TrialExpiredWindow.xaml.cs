/*
 * Code-behind for the trial-expired window, with a close-confirmation bypass flag.
 */
using System.Windows;
using RalnoVan.Inssider.Windows.ViewModels;

namespace RalnoVan.Inssider.Windows.Views
{
    public partial class TrialExpiredWindow : Window
    {
        private bool _bypassConfirmCloseFlag;
    }
}
