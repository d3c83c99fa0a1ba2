/*
 * Code-behind for a MEF-exported control that shows one radio's (BSSID) details. After
 * composition, the injected view model becomes the DataContext. Alias and model edits are written
 * into it, and a focused box selects all its text on its watched property change. Hyperlinks go to
 * the navigation handler, and one button copies the formatted BSSID identifier.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using RalnoVan.NetworksPresenter.Windows.ViewModels;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
	/// <summary>
	/// Interaction logic for RadioSummaryView.xaml
	/// </summary>
	[Export]
	public partial class RadioSummaryView : UserControl, IPartImportsSatisfiedNotification
	{
		private readonly GridLength _nullLength = new GridLength(0);

		/// <summary>
		/// MEF sets this field after construction, so it is still null in the constructor.
		/// </summary>
		[Import]
		private BssidDetailsViewModel _viewModel;

		public RadioSummaryView()
		{
			InitializeComponent();
			ClickBinder.Bind(MacAddressClipboardButton, ActionWrapper.Wrap(CopyMacToClipboard));
		}

		public void OnImportsSatisfied()
		{
			// The DataContext is set only once the import is filled, and the edit handlers depend
			// on it.
			DataContext = _viewModel;
		}

		private void ModelTextBox_DependsPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (ModelTextBox.IsKeyboardFocused)
			{
				ModelTextBox.SelectAll();
			}
		}

		private void ModelTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			var viewModel = this.DataContext as BssidDetailsViewModel;
			if (viewModel != null)
			{
				viewModel.ItsEditableModel = ModelTextBox.Text;
			}
		}

		private void AliasTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			var viewModel = this.DataContext as BssidDetailsViewModel;
			if (viewModel != null)
			{
				viewModel.ItsEditableAlias = AliasTextBox.Text;
			}
		}

		private void AliasTextBox_DependsPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (AliasTextBox.IsKeyboardFocused)
			{
				AliasTextBox.SelectAll();
			}
		}

		private void HyperlinkNavigate(object sender, RequestNavigateEventArgs e)
		{
			// The link's URI is formatted and handed to the navigation handler together with the
			// fixed tag "RadioSummary".
			NavigationHandler.Navigate(LabelValueFormatter.Format(e.Uri), "RadioSummary");
		}

		private void CopyMacToClipboard()
		{
			if (_viewModel == null)
			{
				// Without MEF composition, this falls back to the DataContext and caches it for
				// later clicks.
				_viewModel = this.DataContext as BssidDetailsViewModel;
			}
			if (_viewModel != null) ClipboardCopier.Copy(ClientNameFormatter.Format(ClientIdentifierReader.Read(_viewModel.ItsBssidDetails)), null);
		}
	}
}
