/*
 * Window for the anonymous usage data prompt. It replaces the system frame with a custom chrome: a
 * 32-pixel caption, 32-pixel caption buttons, no Aero buttons and no system menu.
 */
using System.Windows;
using System.Windows.Shell;

namespace RalnoVan.Inssider.Windows.Views
{
    /// <summary>
    /// Interaction logic for AnonymousUsageDataWindow.xaml
    /// </summary>
    public partial class AnonymousUsageDataWindow : Window
    {
        public AnonymousUsageDataWindow()
        {
            InitializeComponent();
            WindowChrome.SetWindowChrome(this, new WindowChrome
            {
                UseAeroCaptionButtons = false,
                CaptionHeight = 32,
                CaptionButtonWidth = 32,
                ShowSystemMenu = false
            });
        }
    }
}
