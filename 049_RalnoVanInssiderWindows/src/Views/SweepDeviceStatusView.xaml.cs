using System.ComponentModel.Composition;
using System.Windows.Controls;
using RalnoVan.Inssider.Windows.ViewModels;

namespace RalnoVan.Inssider.Windows.Views
{
    /// <summary>
    /// Interaction logic for SweepDeviceStatusView.xaml
    /// </summary>
    [Export]
    public partial class SweepDeviceStatusView : UserControl
    {
        // Inject our sweep device status view model from MEF
        [Import]
        internal SweepDeviceStatusViewModel ViewModel { set { DataContext = value; } }


        /// <summary>
        /// The view model comes from MEF through the Import setter, which sets it as DataContext,
        /// so bindings resolve once composition sets it.
        /// </summary>
        public SweepDeviceStatusView()
        {
            InitializeComponent();
        }
    }
}
