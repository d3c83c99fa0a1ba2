/*
 * Editing control for a client's alias and model. MEF injects its view model, which becomes the
 * data context once composition finishes. Each keystroke in either text box is copied straight
 * into the view model's editable alias or model property. Focusing either box selects its whole
 * text.
 */
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
    /// <summary>
    /// Interaction logic for IndependentClientView.xaml
    /// </summary>
    [Export]
    public partial class IndependentClientView : UserControl, IPartImportsSatisfiedNotification
    {
        [Import]
        private IndependentClientViewModel _viewModel = null;

        public IndependentClientView()
        {
            InitializeComponent();
        }

        public void OnImportsSatisfied()
        {
            this.DataContext = _viewModel;
        }

        #region Events
        #region AliasTextBox

        private void AliasTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The view model is read from DataContext rather than the imported field, so the edit
            // reaches whichever view model is currently bound. The null check skips text changes
            // raised while no IndependentClientViewModel is bound.
            var viewModel = this.DataContext as IndependentClientViewModel;
            if (viewModel != null)
            {
                viewModel.ItsEditableAlias = AliasTextBox.Text;
            }
        }

        private void AliasTextBox_IsFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // This event fires on both gaining and losing focus, and only a gain selects all, so
            // typing replaces the old value.
            if (AliasTextBox.IsFocused)
            {
                AliasTextBox.SelectAll();
            }
        }

        #endregion AliasTextBox

        #region ModelTextBox

        private void ModelTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var viewModel = this.DataContext as IndependentClientViewModel;
            if (viewModel != null)
            {
                viewModel.ItsEditableModel = ModelTextBox.Text;
            }
        }

        /// <summary>
        /// This handler follows the same select-on-focus rule as the alias box.
        /// </summary>
        private void ModelTextBox_IsFocusedChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (ModelTextBox.IsFocused)
            {
                ModelTextBox.SelectAll();
            }
        }

        #endregion ModelTextBox
        #endregion Events
    }
}
