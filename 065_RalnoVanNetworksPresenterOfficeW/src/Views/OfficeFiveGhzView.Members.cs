namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    public partial class OfficeFiveGhzView
    {
        public OfficeFiveGhzView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The half of the view in this code base holds no subscription or resource to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
