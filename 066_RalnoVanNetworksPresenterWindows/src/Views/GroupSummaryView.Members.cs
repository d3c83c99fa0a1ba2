namespace RalnoVan.NetworksPresenter.Windows.Views
{
    public partial class GroupSummaryView
    {
        /// <summary>
        /// Loads the view's XAML.
        /// </summary>
        public GroupSummaryView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The imported view model becomes the view's data context.
        /// </summary>
        public void OnImportsSatisfied()
        {
            DataContext = _groupSummaryViewModel;
        }
    }
}
