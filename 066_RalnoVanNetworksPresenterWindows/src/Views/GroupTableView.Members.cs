namespace RalnoVan.NetworksPresenter.Windows.Views
{
    public partial class GroupTableView
    {
        /// <summary>
        /// Loads the view's XAML.
        /// </summary>
        public GroupTableView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Nothing more is known of what the view does once its imports are in; the committed
        /// code names no handler or view model to join here.
        /// </summary>
        public void OnImportsSatisfied()
        {
        }
    }
}
