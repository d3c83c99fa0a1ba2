using System.ComponentModel.Composition;
using System.Windows.Controls;

namespace RalnoVan.Winssider.Views
{
    using RalnoVan.Winssider.ViewModels;

    /// <summary>
    /// Interaction logic for OfficeHelpOverlayView.xaml
    /// </summary>
    [Export]
    public partial class OfficeHelpOverlayView : UserControl, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// MEF fills this private field by attribute; it is unset in the constructor.
        /// </summary>
        [Import]
        private HelpOverlayViewModel viewModel;

        /// <summary>
        /// Called when [imports satisfied].
        /// </summary>
        public void OnImportsSatisfied()
        {
            // MEF calls this only after the private viewModel field is filled, so the canvas binds
            // to the injected view model, never to null.
            ScanHelpOverlayCanvas.DataContext = viewModel;
        }

        /// <summary>
        /// A click on the overlay hides it.
        /// </summary>
        private void ScanHelpOverlayCanvas_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            viewModel.ItsShowOverlayFlag = false;
        }
    }
}
