/*
 * A composition-exported control whose bindings come from the shared SnapshotViewModel. It takes
 * that view model as DataContext once composition has filled the import, and sends telemetry when
 * a hyperlink in it is followed.
 */
namespace RalnoVan.Cloud.Windows.Views
{
    using RalnoVan.Cloud.Windows.ViewModels;
    using System.ComponentModel.Composition;
    using System.Windows.Controls;
    using System.Windows.Navigation;

    /// <summary>
    /// Interaction logic for CaptureRoomSnapshotView.xaml
    /// </summary>
    [Export]
    public partial class CaptureRoomSnapshotView : UserControl, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Left null by the constructor and set by composition before OnImportsSatisfied runs.
        /// </summary>
        [Import]
        private SnapshotViewModel snapshotViewModel;


        internal CaptureRoomSnapshotView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sends only the link's URI, tagged with the "SnapshotSidebar" source. This method neither
        /// opens the URI nor marks the event handled.
        /// </summary>
        private void NavigateToPrivacyPolicy(object sender, RequestNavigateEventArgs e)
        {
            RalnoVan.Telemetry.Telemetry.SendAppOpenedBrowserEvent(e.Uri.ToString(), "SnapshotSidebar");
        }

        public void OnImportsSatisfied()
        {
            DataContext = snapshotViewModel;
        }

    }
}
