namespace RalnoVan.Winssider.Views
{
    public partial class HelpOverlayView
    {
        public HelpOverlayView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The imported view model becomes the view's data context.
        /// </summary>
        public void OnImportsSatisfied()
        {
            DataContext = _helpOverlayViewModel;
        }

        /// <summary>
        /// A click on the overlay hides it.
        /// </summary>
        private void ScanHelpOverlayCanvas_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            _helpOverlayViewModel.ItsShowOverlayFlag = false;
        }
    }
}
