namespace Inssider.Filters.Windows.Views
{
    public partial class FilterTabsView
    {
        /// <summary>
        /// Loads the view's XAML.
        /// </summary>
        public FilterTabsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The imported filter tab handler becomes the view's data context.
        /// </summary>
        public void OnImportsSatisfied()
        {
            DataContext = filterTabHandler;
        }
    }
}
