namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    public partial class ChannelNetworksTableView
    {
        public ChannelNetworksTableView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The setter import already makes the view model the data context; this code base
        /// names nothing more to join once the imports are in.
        /// </summary>
        public void OnImportsSatisfied()
        {
        }
    }
}
