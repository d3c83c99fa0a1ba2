namespace RalnoVan.NetworksPresenter.Office.Windows.Views
{
    public partial class OfficeFiveGhzView
    {
        public OfficeFiveGhzView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The committed half of the view holds no subscription or resource to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
