/*
 * MEF injects the view model and installs it as the data context after composition. Each change to
 * the search box text is passed to UpdateSearchText.
 */
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for SearchView.xaml
    /// </summary>
    [Export]
    public partial class SearchView : UserControl, IPartImportsSatisfiedNotification
    {
        [Import]
        private SearchViewModel _viewModel = null;

        /// <summary>
        /// MEF builds the control through this parameterless constructor, so the view model field
        /// is only filled afterwards.
        /// </summary>
        public SearchView() //Do Not Make Import With: [ImportingConstructor]
        {
            InitializeComponent();
        }

        public void OnImportsSatisfied()
        {
            this.DataContext = _viewModel;
        }

        public SearchViewModel ItsViewModel
        {
            get
            {
                return this.DataContext as SearchViewModel;
            }
            // Setting this replaces the data context, so later searches go to the new view model
            // instead of the imported one.
            set
            {
                this.DataContext = value;
            }
        }

        #region Events
        #region SearchText

        private void SearchTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            ItsViewModel.UpdateSearchText(SearchTextBox.Text);
        }

        #endregion SearchText
        #endregion Events
    }
}
