namespace RalnoVan.NetworksPresenter.Windows.Views
{
    public partial class ToggleView
    {
        public ToggleView()
        {
            InitializeComponent();
            Loaded += (sender, e) => itsViewLoaded = true;
        }

        /// <summary>
        /// The imported view model becomes the data context the toggle buttons bind to.
        /// </summary>
        public void OnImportsSatisfied()
        {
            DataContext = itsViewModel;
        }
    }
}
