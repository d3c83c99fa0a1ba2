/*
 * Hosts the band charts of the channels page as a control exported through MEF, so the container
 * builds it and fills its seven imported view models. The constructor only wires the UI: each of
 * the six clipboard buttons passes its matching waterfall or airtime grid to
 * GridCutter.CutAndCopyToClipboard. Binding waits for OnImportsSatisfied, because the imported
 * fields are still null while the constructor runs. That callback sets the control's own
 * DataContext and then gives each of the six child views its own view model for one band.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using RalnoVan.NetworksPresenter.Windows.Services;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for ChannelsBandView.xaml
    /// </summary>
    [Export]
    public partial class ChannelsBandView : UserControl, IPartImportsSatisfiedNotification
    {
        [Import]
        private ChannelsBandViewModel _viewModel;
        [Import]
        private TwoGhzWaterfallViewModel _twoGhzWaterfallViewModel;
        [Import]
        private FiveGhzWaterfallViewModel _fiveGhzWaterfallViewModel;
        [Import]
        private SixGhzWaterfallViewModel _sixGhzWaterfallViewModel;
        [Import]
        private TwoGhzChannelAirtimeViewModel _twoGhzChannelAirtimeViewModel;
        [Import]
        private FiveGhzChannelAirtimeViewModel _fiveGhzChannelAirtimeViewModel;
        [Import]
        private SixGhzChannelAirtimeViewModel _sixGhzChannelAirtimeViewModel;
        public ChannelsBandView()
        {
            // InitializeComponent must run first, because the named buttons and grids declared in
            // the XAML stay null until it has run.
            InitializeComponent();
            TwoGHzWaterfallClipboardButton.Click += (sender, e) => GridCutter.CutAndCopyToClipboard(twoGhzWaterfallGrid);
            FiveGHzWaterfallClipboardButton.Click += (sender, e) => GridCutter.CutAndCopyToClipboard(fiveGhzWaterfallGrid);
            SixGHzWaterfallClipboardButton.Click += (sender, e) => GridCutter.CutAndCopyToClipboard(sixGhzWaterfallGrid);
            TwoGHzAirtimeClipboardButton.Click += (sender, e) => GridCutter.CutAndCopyToClipboard(twoGhzAirtimeGrid);
            FiveGHzAirtimeClipboardButton.Click += (sender, e) => GridCutter.CutAndCopyToClipboard(fiveGhzAirtimeGrid);
            SixGHzAirtimeClipboardButton.Click += (sender, e) => GridCutter.CutAndCopyToClipboard(sixGhzAirtimeGrid);
        }

        public void OnImportsSatisfied()
        {
            DataContext = _viewModel;
            // Each child view gets its own context so it does not inherit the
            // ChannelsBandViewModel set on the control just above.
            twoGhzWaterfallView.DataContext = _twoGhzWaterfallViewModel;
            fiveGhzWaterfallView.DataContext = _fiveGhzWaterfallViewModel;
            sixGhzWaterfallView.DataContext = _sixGhzWaterfallViewModel;
            twoGhzAirtimeView.DataContext = _twoGhzChannelAirtimeViewModel;
            fiveGhzAirtimeView.DataContext = _fiveGhzChannelAirtimeViewModel;
            sixGhzAirtimeView.DataContext = _sixGhzChannelAirtimeViewModel;
        }
    }
}
