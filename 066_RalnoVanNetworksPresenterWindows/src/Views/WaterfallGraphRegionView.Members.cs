namespace RalnoVan.NetworksPresenter.Windows.Views
{
    public partial class WaterfallGraphRegionView
    {
        /// <summary>
        /// MEF calls this after the imports are set: the settings view model becomes the data
        /// context, as the other region views take theirs.
        /// </summary>
        public void OnImportsSatisfied()
        {
            DataContext = SweepSettingsViewModel;
        }
    }
}
