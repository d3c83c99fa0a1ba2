using RalnoVan.NetworksPresenter.Windows.ViewModels;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    [Export]
    public partial class AssessmentPageNearbyDevicesView : UserControl
    {
        /// <summary>
        /// Constructor of the Nearby Devices Table view, handles the ClipboardButton's click event
        /// </summary>
        public AssessmentPageNearbyDevicesView()
        {
            // InitializeComponent must run first so the named button and table exist before the
            // handler is attached.
            this.InitializeComponent();

            // this bit of fanciness allows us to directly subscribe to the click event of the button
            // without having to muck about with commanding
            this.NearbyDevicesTableClipboardButton.Click += new System.Windows.RoutedEventHandler((sender, e) =>
            {
                // DataContext is inherited from the enclosing Border in AssessmentView, so until
                // imports are satisfied it may be null and the click does nothing.
                if (this.DataContext is AssessmentPageNearbyDevicesViewModel nearbyDevicesViewModel)
                {
                    // The table is passed along with the text so the copy can refer to the visible
                    // grid.
                    ClipboardCopier.CopyToClipboard(nearbyDevicesViewModel.ItsContentsForNearbyDevicesClipboard, this.NearbyDevicesTable);
                }
            });
        }
    }
}
