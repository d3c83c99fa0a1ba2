namespace RalnoVan.Monolith.Windows.Views
{
	public partial class SaveCaptureView
	{
		public SaveCaptureView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The window shows its view model once MEF has set it.
		/// </summary>
		public void OnImportsSatisfied()
		{
			DataContext = _viewModel;
		}
	}
}
