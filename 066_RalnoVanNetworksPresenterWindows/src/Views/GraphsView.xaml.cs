/*
 * Hosts the graphs area: per-band signal graphs, a channel-airtime panel, a waterfall panel and a
 * button that copies the whole content container to the clipboard. MEF builds the control through
 * its importing constructor, fills the imported view-model fields afterwards and then calls
 * OnImportsSatisfied. That method binds each nested view to its model and gives each band graph a
 * sweep-data processor. A click handler on the network toggle enables or disables the density
 * control.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using RalnoVan.Inssider.Services;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.NetworksPresenter.Windows.Helpers;
using RalnoVan.NetworksPresenter.Windows.Services;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using StaticColorService = RalnoVan.NetworksPresenter.Windows.Services.StaticColorService;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
	[Export]
    public partial class GraphsView : UserControl, IPartImportsSatisfiedNotification
    {
        [Import]
        GraphViewModel graphViewModel;
        [Import] 
        TwoGhzGraphViewModel twoGhzGraphViewModel;
        [Import]
        FiveGhzGraphViewModel fiveGhzGraphViewModel;
        [Import]
        SixGhzGraphViewModel sixGhzGraphViewModel;
        [Import]
        ChannelAirtimeGraphViewModel channelAirtimeGraphViewModel;
        [Import]
        TwoGhzChannelAirtimeViewModel twoGhzChannelAirtimeViewModel;
        [Import]
        FiveGhzChannelAirtimeViewModel fiveGhzChannelAirtimeViewModel;
        [Import]
        SixGhzChannelAirtimeViewModel sixGhzChannelAirtimeViewModel;
        [Import]
        WaterfallViewModel WaterfallViewModel;
        [Import]
        TwoGhzWaterfallViewModel twoGhzWaterfallViewModel;
        [Import]
        FiveGhzWaterfallViewModel fiveGhzWaterfallViewModel;
        [Import]
        SixGhzWaterfallViewModel sixGhzWaterfallViewModel;
        /// <summary>
        /// MEF supplies the event aggregator when it calls this constructor; the imported fields
        /// are not yet set at this point.
        /// </summary>
        [ImportingConstructor]
        public GraphsView(IEventAggregator eventAggregator)
		{
            InitializeComponent();

            // The chained assignment makes the button and the public property share one command
            // instance.
            ClipboardButton.Command = ItsCopyToClipboardCommand =
                new DelegateCommand(CopyToClipboard);
		}
		
		#region Properties

        public DelegateCommand ItsCopyToClipboardCommand
		{
            get;
            protected set;
		}
		
		#endregion // Properties
		
		#region Methods

        private void CopyToClipboard()
        {
            Utils.CopyToClipboard(ContentContainer);
        }

        /// <summary>
        /// When the toggle's Tag is "toggleOn", the density button is disabled and repainted with
        /// the disabled foreground colour; any other string or a null Tag re-enables it with the
        /// enabled colour. A Tag that is not a string makes the cast throw.
        /// </summary>
        void networkAps_Click(object sender, RoutedEventArgs e)
        {
            bool showNetworks = (string) networkAps.Tag == "toggleOn";
            apDensity.IsEnabled = !showNetworks; 
      
            apDensity.Foreground = showNetworks ? new SolidColorBrush(StaticColorService.ItsDisableButtonForegroundColor) : new SolidColorBrush(StaticColorService.ItsEnableButtonForegroundColor) ; 
        }

        public void OnImportsSatisfied()
        {
            DataContext = graphViewModel;
            twoGhzView.DataContext = twoGhzGraphViewModel;
            fiveGhzView.DataContext = fiveGhzGraphViewModel;
            sixGhzView.DataContext = sixGhzGraphViewModel;

            airtimeView.DataContext = channelAirtimeGraphViewModel;
            // The nested panels are reached through named elements of the child views, so these
            // lines depend on the names declared in those child views' XAML.
            airtimeView.twoGhzAirtimeView.DataContext = twoGhzChannelAirtimeViewModel; 
            airtimeView.fiveGhzAirtimeView.DataContext = fiveGhzChannelAirtimeViewModel; 
            waterfallView.DataContext = WaterfallViewModel;
            waterfallView .twoGhzWaterfallView .DataContext = twoGhzWaterfallViewModel;
            waterfallView .fiveGhzWaterfallView .DataContext = fiveGhzWaterfallViewModel;
            waterfallView .sixGhzWaterfallView .DataContext = sixGhzWaterfallViewModel; 

            // Each band graph gets its own processor built on the graph view model's event
            // aggregator, so graphViewModel must already be imported here; the number passed
            // matches the band in each view model's name.
            TonicSweepDataProcessor twoGhzProcessor = new TonicSweepDataProcessor(graphViewModel.EventAggregator, 2u);
            TonicSweepDataProcessor fiveGhzProcessor = new TonicSweepDataProcessor(graphViewModel.EventAggregator, 5u);
            TonicSweepDataProcessor sixGhzProcessor = new TonicSweepDataProcessor(graphViewModel.EventAggregator, 6u);
            twoGhzGraphViewModel.ItsTonicSweepDataProcessor = twoGhzProcessor;
            fiveGhzGraphViewModel.ItsTonicSweepDataProcessor = fiveGhzProcessor;
            sixGhzGraphViewModel.ItsTonicSweepDataProcessor = sixGhzProcessor;
        }
		
		#endregion // Methods
    }
}
