namespace Inssider.Filters.Windows.Views
{
    public partial class OfficeFilterSelectorsView
    {
        /// <summary>
        /// Loads the view's XAML.
        /// </summary>
        public OfficeFilterSelectorsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The imported filter selector source becomes the view's data context.
        /// </summary>
        public void OnImportsSatisfied()
        {
            DataContext = officeFilterSelectorSource;
        }
    }
}
