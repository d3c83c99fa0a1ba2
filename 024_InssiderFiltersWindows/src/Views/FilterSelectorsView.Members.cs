namespace Inssider.Filters.Windows.Views
{
    public partial class FilterSelectorsView
    {
        /// <summary>
        /// Loads the view's XAML.
        /// </summary>
        public FilterSelectorsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The imported filter selector source becomes the view's data context.
        /// </summary>
        public void OnImportsSatisfied()
        {
            DataContext = filterSelectorSource;
        }
    }
}
