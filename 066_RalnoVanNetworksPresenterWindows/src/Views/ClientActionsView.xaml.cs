/*
 * User control exported through MEF under its own type so a composition container can supply it;
 * constructing it only loads its XAML.
 */
using RalnoVan.NetworksPresenter.Windows.Helpers;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    [Export]
    public partial class ClientActionsView : UserControl
    {
        public ClientActionsView()
        {
            // Builds the child elements declared in the paired XAML; without it the control would
            // show nothing.
            InitializeComponent();
        }
    }
}
