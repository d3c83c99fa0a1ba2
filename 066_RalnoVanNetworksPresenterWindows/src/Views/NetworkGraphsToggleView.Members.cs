namespace RalnoVan.NetworksPresenter.Windows.Views
{
    public partial class NetworkGraphsToggleView
    {
        /// <summary>
        /// Loads the view's XAML.
        /// </summary>
        public NetworkGraphsToggleView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The imported view model becomes the view's data context.
        /// </summary>
        public void OnImportsSatisfied()
        {
            DataContext = NetworkGraphsToggleViewModel;
        }
    }
}
