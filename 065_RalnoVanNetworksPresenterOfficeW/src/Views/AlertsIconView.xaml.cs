using System.Windows.Controls;
using RalnoVan.NetworksPresenter.Office.Windows.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;

namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    /// <summary>
    /// Interaction logic for AlertsIconView.xaml
    /// </summary>
    [Export]
    public partial class AlertsIconView : UserControl, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AlertsIconView"/> class.
        /// </summary>
        public AlertsIconView()
        {
            // InitializeComponent builds the XAML tree; it must run before any code touches named
            // elements, and the MEF import is set only after construction.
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
