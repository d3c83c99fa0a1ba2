namespace RalnoVan.NetworksPresenter.Office.Windows.ViewModels
{
    public partial class ChannelsTableViewModel
    {
        /// <summary>
        /// The committed half of the view model subscribes to nothing (its drill-down token is never
        /// set), so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
