namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    public partial class AlertsIconView
    {
        /// <summary>
        /// The imported view model becomes the view's data context.
        /// </summary>
        public void OnImportsSatisfied()
        {
            DataContext = alertsViewModel;
        }
    }
}
