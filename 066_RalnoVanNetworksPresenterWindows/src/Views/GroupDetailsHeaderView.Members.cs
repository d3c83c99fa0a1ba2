namespace RalnoVan.NetworksPresenter.Windows.Views
{
    public partial class GroupDetailsHeaderView
    {
        /// <summary>
        /// Loads the view's XAML.
        /// </summary>
        public GroupDetailsHeaderView()
        {
            InitializeComponent();
        }
    }
}
