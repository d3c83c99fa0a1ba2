namespace RalnoVan.Winssider.Views
{
    public partial class AboutWindow
    {
        public AboutWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The window shows its view model once MEF has set it.
        /// </summary>
        public void OnImportsSatisfied()
        {
            DataContext = _viewModel;
        }
    }
}
