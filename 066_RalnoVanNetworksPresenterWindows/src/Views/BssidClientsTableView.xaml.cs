/*
 * MEF-exported user control that receives its view model by import and makes it the binding source
 * once composition has filled that import.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using RalnoVan.NetworksPresenter.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for BssidClientsTableView.xaml
    /// </summary>
    [Export]
    public partial class BssidClientsTableView : UserControl, IPartImportsSatisfiedNotification
    {
        [Import]
        private BssidDetailsViewModel ItsBssidDetailsViewModel { get; set; }

        public BssidClientsTableView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Imports are set after construction, so the constructor cannot assign DataContext and the
        /// assignment waits for this callback.
        /// </summary>
        public void OnImportsSatisfied()
        {
            this.DataContext = ItsBssidDetailsViewModel;
        }
    }
}
