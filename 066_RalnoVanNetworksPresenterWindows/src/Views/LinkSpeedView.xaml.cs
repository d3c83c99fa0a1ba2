/*
 * A MEF-exported view whose XAML bindings get their source from an imported link-speed view model,
 * which is set as its data context once MEF finishes composition.
 */
using RalnoVan.Inssider.ViewModels;
using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for LinkSpeedView.xaml
    /// </summary>
    [Export]
    public partial class LinkSpeedView : UserControl, IPartImportsSatisfiedNotification
    {

        [Import]
        private LinkSpeedViewModel linkSpeedViewModel;

        public LinkSpeedView()
        {
            InitializeComponent();
        }

        public void OnImportsSatisfied()
        {
            // The field is still null in the constructor, so the data context is set here instead.
            DataContext = linkSpeedViewModel;
        }

    }
}
