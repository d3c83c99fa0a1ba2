/*
 * A MEF-exported user control that hosts the per-band graph, channel airtime and waterfall views.
 * The importing constructor builds the XAML tree and binds the clipboard button to a command.
 * After MEF fills the imported view model fields, OnImportsSatisfied gives each child view its
 * DataContext and passes a sweep data processor to each of the three band graph view models. A
 * click handler keeps the AP density button's enabled state and colour opposite to the network APs
 * toggle.
 */
using RalnoVan.Inssider.Services;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.NetworksPresenter.Windows.Services;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    [Export]
    public partial class NetworksBandView : UserControl, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// These imported fields stay null until MEF sets them after the constructor returns, so
        /// only OnImportsSatisfied may rely on them.
        /// </summary>
        [Import] private NetworksBandViewModel networksBandViewModel;
        [Import] private TwoGhzGraphViewModel twoGhzGraphViewModel;
        [Import] private FiveGhzGraphViewModel fiveGhzGraphViewModel;
        [Import] private SixGhzGraphViewModel sixGhzGraphViewModel;
        [Import] private ChannelAirtimeGraphViewModel channelAirtimeGraphViewModel;
        [Import] private TwoGhzChannelAirtimeViewModel twoGhzChannelAirtimeViewModel;
        [Import] private FiveGhzChannelAirtimeViewModel fiveGhzChannelAirtimeViewModel;
        [Import] private TwoGhzWaterfallViewModel twoGhzWaterfallViewModel;
        [Import] private FiveGhzWaterfallViewModel fiveGhzWaterfallViewModel;
        [Import] private SixGhzWaterfallViewModel sixGhzWaterfallViewModel;

        /// <summary>
        /// Gets or sets the copy to clipboard command.
        /// </summary>
        /// <value>The copy to clipboard command.</value>
        public DelegateCommand ItsCopyToClipboardCommand { get; protected set; }

        [ImportingConstructor]
        public NetworksBandView(IEventAggregator eventAggregator)
        {
            // Named XAML elements such as ClipboardButton are null until InitializeComponent runs,
            // so this call must come first.
            InitializeComponent();

            ItsCopyToClipboardCommand = new DelegateCommand(CopyToClipboard);
            ClipboardButton.Command = ItsCopyToClipboardCommand;
        }

        private void CopyToClipboard()
        {
            // ContentContainer does the actual copying; this view only routes the command to it.
            ContentContainer.CopyToClipboard();
        }

        /// <summary>
        /// Called when the network aps button is clicked
        /// to enable or disable the ap density button accordingly.
        /// </summary>
        /// <param name="sender">Unused.</param>
        /// <param name="e">Unused.</param>
        private void NetworkApsButtonClick(object sender, RoutedEventArgs e)
        {
            // The toggle state comes from comparing Content with "toggleOn". Any other value,
            // including null, counts as off.
            bool networkApsTurnedOn = (string)networkAps.Content == "toggleOn";
            apDensity.IsEnabled = !networkApsTurnedOn;
            // For example, Content "toggleOn" disables apDensity and paints it in the disabled
            // colour. Each click creates a new brush.
            apDensity.Foreground = networkApsTurnedOn ? new SolidColorBrush(StaticColorService.ItsDisableButtonForegroundColor) : new SolidColorBrush(StaticColorService.ItsEnableButtonForegroundColor);
        }

        #region IPartImportsSatisfiedNotification Members

        /// <summary>
        /// MEF calls this once every import is filled. The constructor has already run, so the
        /// named child views exist here.
        /// </summary>
        public void OnImportsSatisfied()
        {
            // Child views get their own DataContexts below, so they do not inherit this view
            // model.
            DataContext = networksBandViewModel;

            twoGhzView.DataContext = twoGhzGraphViewModel;
            fiveGhzView.DataContext = fiveGhzGraphViewModel;
            sixGhzView.DataContext = sixGhzGraphViewModel;
            airtimeView.DataContext = channelAirtimeGraphViewModel;
            airtimeView.twoGhzAirtimeView.DataContext = twoGhzChannelAirtimeViewModel;
            airtimeView.fiveGhzAirtimeView.DataContext = fiveGhzChannelAirtimeViewModel;
            waterfallView.twoGhzWaterfallView.DataContext = twoGhzWaterfallViewModel;
            waterfallView.fiveGhzWaterfallView.DataContext = fiveGhzWaterfallViewModel;
            waterfallView.sixGhzWaterfallView.DataContext = sixGhzWaterfallViewModel;

            // Each band gets its own processor, keyed 2, 5 and 6, and each goes to the graph view
            // model of the matching band.
            TonicSweepDataProcessor twoGhzDataProcessor = networksBandViewModel.EventAggregator.TonicSweepDataProcessor(2u);
            TonicSweepDataProcessor fiveGhzDataProcessor = networksBandViewModel.EventAggregator.TonicSweepDataProcessor(5u);
            TonicSweepDataProcessor sixGhzDataProcessor = networksBandViewModel.EventAggregator.TonicSweepDataProcessor(6u);
            twoGhzGraphViewModel.ItsTonicSweepDataProcessor = twoGhzDataProcessor;
            fiveGhzGraphViewModel.ItsTonicSweepDataProcessor = fiveGhzDataProcessor;
            sixGhzGraphViewModel.ItsTonicSweepDataProcessor = sixGhzDataProcessor;
        }

        #endregion
    }
}
