/*
 * Code-behind for a MEF-exported control that shows one client's details. Once MEF injects the
 * view model, it becomes the DataContext. Alias and model text edits are then pushed into that
 * view model, and a focused box selects all its text when its watched property changes. Two
 * buttons, wired in the constructor, copy the formatted client identifier or the capabilities
 * content.
 */
using System.Windows;
using System.Windows.Controls;
using RalnoVan.NetworksPresenter.Windows.ViewModels;
using System.ComponentModel.Composition;

namespace RalnoVan.NetworksPresenter.Windows.Views
{
	/// <summary>
	/// Interaction logic for ClientSummaryView.xaml
	/// </summary>
	[Export]
	public partial class ClientSummaryView : UserControl, IPartImportsSatisfiedNotification
	{
		private readonly GridLength _nullLength = new GridLength(0);

		/// <summary>
		/// MEF sets this field after construction, so it is still null inside the constructor.
		/// </summary>
		[Import]
		private ClientDetailsViewModel _viewModel;

		public ClientSummaryView()
		{
			InitializeComponent();
			ClickBinder.Bind(MacAddressClipboardButton, ActionWrapper.Wrap(CopyMacToClipboard));
			ClickBinder.Bind(CapabilitiesClipboardButton, ActionWrapper.Wrap(CapabilitiesTo_Clipboard));
		}

		public void OnImportsSatisfied()
		{
			// The DataContext is assigned here because the import exists only after composition;
			// the text handlers read it back through DataContext.
			DataContext = _viewModel;
		}

		private void AliasTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			var viewModel = this.DataContext as ClientDetailsViewModel;
			if (viewModel != null)
			{
				viewModel.ItsEditableAlias = AliasTextBox.Text;
			}
		}

		private void ModelTextBox_TextChanged(object sender, TextChangedEventArgs e)
		{
			var viewModel = this.DataContext as ClientDetailsViewModel;
			if (viewModel != null)
			{
				viewModel.ItsEditableModel = ModelTextBox.Text;
			}
		}

		private void AliasTextBox_DependsPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (AliasTextBox.IsKeyboardFocused)
			{
				AliasTextBox.SelectAll();
			}
		}

		private void ModelTextBox_DependsPropertyChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			if (ModelTextBox.IsKeyboardFocused)
			{
				ModelTextBox.SelectAll();
			}
		}

		private void CopyMacToClipboard()
		{
			if (_viewModel == null)
			{
				// If the view was never composed, this falls back to the DataContext and caches it
				// in the field for later clicks.
				_viewModel = this.DataContext as ClientDetailsViewModel;
			}
			if (_viewModel != null) ClipboardCopier.Copy(ClientNameFormatter.Format(ClientIdentifierReader.Read(_viewModel.ItsClientDetails)), null);
		}

		private void CapabilitiesTo_Clipboard()
		{
			var viewModel = this.DataContext as ClientDetailsViewModel;
			if (viewModel != null) ClipboardCopier.Copy(viewModel.ItsCapabilitiesContentsForClipboard, CapabilitiesGrid);
		}
	}
}
