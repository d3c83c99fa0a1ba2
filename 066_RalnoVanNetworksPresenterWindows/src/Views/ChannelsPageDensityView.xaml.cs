/*
 * Shows channel density graphs for three bands in a control exported through MEF. The constructor
 * wires three clipboard buttons so that each copies its own graph grid through GridCutter.
 * OnImportsSatisfied binds the page and each graph view to its imported view model once MEF has
 * filled the fields. An event handler enables or disables the apDensity control according to the
 * Tag of networkAps.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using RalnoVan.NetworksPresenter.Windows.Services;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for ChannelsPageDensityView.xaml
    /// </summary>
    [Export]
    public partial class ChannelsPageDensityView : UserControl, IPartImportsSatisfiedNotification
    {
        [Import]
        private ChannelsPageDensityViewModel _viewModel;
        [Import]
        private TwoGhzGraphViewModel _twoGhzViewModel;
        [Import]
        private FiveGhzGraphViewModel _fiveGhzViewModel;
        [Import]
        private SixGhzGraphViewModel _sixGhzViewModel;
        public ChannelsPageDensityView()
        {
            InitializeComponent();
            TwoGHzClipboardButton.Click += (sender, e) => GridCutter.CutAndCopyToClipboard(twoGhzGrid);
            FiveGHzClipboardButton.Click += (sender, e) => GridCutter.CutAndCopyToClipboard(fiveGhzGrid);
            SixGHzClipboardButton.Click += (sender, e) => GridCutter.CutAndCopyToClipboard(sixGhzGrid);
        }

        private void ToggleRadioButtonBackground(object sender, RoutedEventArgs e)
        {
            // Only a Tag equal to the string "toggleOn" sets the flag. A null Tag casts to null
            // and gives false, while a Tag that is not a string makes the cast throw.
            bool toggle = (string)networkAps.Tag == "toggleOn";
            apDensity.IsEnabled = !toggle;
            apDensity.Foreground = !toggle ? new SolidColorBrush(StaticColorService.ItsDisableButtonForegroundColor) : new SolidColorBrush(StaticColorService.ItsEnableButtonForegroundColor);
        }

        public void OnImportsSatisfied()
        {
            DataContext = _viewModel;
            twoGhzView.DataContext = _twoGhzViewModel;
            fiveGhzView.DataContext = _fiveGhzViewModel;
            sixGhzView.DataContext = _sixGhzViewModel;
        }
    }
}
