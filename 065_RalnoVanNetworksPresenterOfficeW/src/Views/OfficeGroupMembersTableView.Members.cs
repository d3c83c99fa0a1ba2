namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    public partial class OfficeGroupMembersTableView
    {
        /// <summary>
        /// Nothing more is known of what the view does once its imports are in; this code
        /// base names no handler or view model to join here.
        /// </summary>
        public void OnImportsSatisfied()
        {
        }
    }
}
