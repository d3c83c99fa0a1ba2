using System.ComponentModel.Composition;
using System.Windows.Controls;
using RalnoVan.InssiderPro.ViewModels;

namespace RalnoVan.InssiderPro.Views
{
	/// <summary>
	/// The start-up screen (ProUIComposer's initializing screen): the splash animation and the stage texts of
	/// <see cref="AppStateViewModel"/>.
	/// </summary>
	[Export]
	public partial class AppStateView : UserControl
	{
		private AppStateViewModel viewModel;

		/// <summary>
		/// MEF sets this after construction; the composer reads the stage from it.
		/// </summary>
		[Import]
		public AppStateViewModel ItsViewModel
		{
			get { return viewModel; }
			set
			{
				viewModel = value;
				DataContext = value;
			}
		}

		public AppStateView()
		{
			InitializeComponent();
		}
	}
}
