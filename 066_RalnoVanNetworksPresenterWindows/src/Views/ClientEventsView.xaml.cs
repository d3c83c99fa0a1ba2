/*
 * A WPF user control built from its XAML markup and exported through MEF for composition.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for ClientEventsView.xaml
    /// </summary>
    [Export]
    public partial class ClientEventsView : UserControl
    {
        public ClientEventsView()
        {
            // Loads the content defined in the markup; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
