using System.Windows.Controls;
using RalnoVan.NetworksPresenter.Office.Windows.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    /// <summary>
    /// Interaction logic for AlertsView.xaml
    /// </summary>
    [Export]
    public partial class AlertsView : UserControl, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AlertsView"/> class.
        /// </summary>
        public AlertsView()
        {
            // Builds the XAML tree first; MEF sets alertsViewModel after this constructor returns,
            // so the constructor must not read it.
            InitializeComponent();
        }
        #region MEF imports
        /// <summary>
        /// Handles the import of the ViewModel.
        /// </summary>
        [Import]
        private AlertsViewModel alertsViewModel = null;
        #endregion
    }
}
