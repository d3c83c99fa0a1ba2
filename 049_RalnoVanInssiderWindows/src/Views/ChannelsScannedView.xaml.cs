/*
 * Code-behind for the channels-scanned user control, exported through MEF.
 */
using RalnoVan.Inssider.Windows.ViewModels;

namespace RalnoVan.Inssider.Windows.Views
{
    [System.ComponentModel.Composition.Export]
    public partial class ChannelsScannedView : System.Windows.Controls.UserControl
    {
        private ChannelsScannedViewModel _ViewModel;

        /// <summary>
        /// MEF sets this to the exported ChannelsScannedViewModel when the container composes the
        /// view.
        /// </summary>
        [System.ComponentModel.Composition.Import]
        public ChannelsScannedViewModel ViewModel { get; set; }
    }
}
