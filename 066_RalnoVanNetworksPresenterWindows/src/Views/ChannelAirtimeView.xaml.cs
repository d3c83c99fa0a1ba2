using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for ChannelAirtimeView.xaml
    /// </summary>
    [Export]
    public partial class ChannelAirtimeView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelAirtimeView" /> class.
        /// </summary>
        public ChannelAirtimeView()
        {
            // Builds the SciChart surface and named axis from the XAML; the chart has no data
            // until a band view model is set as its DataContext.
            InitializeComponent();
        }
    }
}
