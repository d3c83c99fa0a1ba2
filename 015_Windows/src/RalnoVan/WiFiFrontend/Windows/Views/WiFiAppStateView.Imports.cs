namespace RalnoVan.WiFiFrontend.Windows.Views
{
    public partial class WiFiAppStateView
    {
        /// <summary>
        /// The imported view model becomes the view's data context once MEF has filled it in.
        /// </summary>
        public void OnImportsSatisfied()
        {
            DataContext = _viewModel;
        }
    }
}
