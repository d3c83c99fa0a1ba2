using RalnoVan.NetworksPresenter.Windows.ViewModels;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    [Export]
    public partial class AssessmentView : UserControl,
        System.ComponentModel.Composition.IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// MEF fills these fields after the constructor runs, so they are still null inside it and
        /// may only be used from OnImportsSatisfied.
        /// </summary>
        [Import]
        private AssessmentPageNearbyDevicesViewModel nearbyDevicesViewModel;
        [Import]
        private AssessmentPageSsidThresholdsViewModel ssidThresholdsViewModel;
        [Import]
        private AssessmentPageClientsPerChannelViewModel clientsPerChannelViewModel;
        [Import]
        private AssessmentPageEventsViewModel eventsViewModel;
        [Import]
        private SearchViewModel searchViewModel;
        [Import]
        private AssessmentPageClientStatisticsViewModel clientStatisticsViewModel;

        /// <summary>
        /// Constructor of the AssessmentView, wires the Events Table Clipboard button's click event
        /// </summary>
        public AssessmentView()
        {
            // Named elements are only available after InitializeComponent, so the handler is
            // attached afterwards.
            this.InitializeComponent();
            this.EventsTableClipboardButton.Click += new System.Windows.RoutedEventHandler((sender, e) =>
            {
                // The check reads the Border's DataContext rather than this control's, since only
                // the Border is given the events view model.
                if (this.EventsView.DataContext is AssessmentPageEventsViewModel eventsViewModel)
                {
                    // Copy the event contents to our clipboard.
                    ClipboardCopier.CopyToClipboard(eventsViewModel.ItsContentsForEventsTableClipboard, this.EventsView);
                }
            });
        }

        /// <summary>
        /// Required from the IPartImportsSatisfiedNotification Class, implements the DataContext 
        /// for all of our views.  Ensuring we can actually set our data context to the appropriate
        /// values.
        /// </summary>
        public void OnImportsSatisfied()
        {
            // Setting DataContext on each Border passes it down to the child views inside it.
            this.NearbyDevicesView.DataContext = this.nearbyDevicesViewModel;
            this.SsidThresholdView.DataContext = this.ssidThresholdsViewModel;
            this.ClientStatisticsView.DataContext = this.clientStatisticsViewModel;
            this.ClientsPerChannelView.DataContext = this.clientsPerChannelViewModel;
            // EventsView and EventDetailsView share one view model, so a selection made in the
            // list can drive the details panel.
            this.EventsView.DataContext = this.eventsViewModel;
            // SearchBox sits inside EventsView, so this overrides the events view model it would
            // otherwise inherit.
            this.SearchBox.DataContext = this.searchViewModel;
            this.EventDetailsView.DataContext = this.eventsViewModel;
        }
    }
}
