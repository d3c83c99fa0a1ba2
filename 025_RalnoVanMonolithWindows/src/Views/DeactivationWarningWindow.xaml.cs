/*
 * Code-behind of the deactivation warning window. The window is not exported and its view model
 * property has no Import, so whoever creates the window sets the view model.
 */
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Monolith.Windows.ViewModels;
using Microsoft.Practices.Prism.ViewModel;
using System.ComponentModel.Composition;
using System.Windows;

namespace Ralnovan.Monolith.Windows.Views {
    /// <summary>
    /// Interaction logic for DeactivationWarningWindow.xaml
    /// </summary>
    public partial class DeactivationWarningView : Window {
        public DeactivationWarningView() {
            InitializeComponent();
        }


        #region imports
        public DeactivationWarningViewModel ItsViewModel { get; set; }
        #endregion imports
    }
}
