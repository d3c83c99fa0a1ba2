/*
 * A WPF window whose DataContext is a HardwareInfoWindowViewModel, resolved from the shared
 * Ninject kernel when the window is built. The OK handler does nothing except close the window.
 */
namespace RalnoVan.View
{
	using RalnoVan.Diagnostics.IoC;
	using RalnoVan.ViewModel;
	using Ninject;
	using Ninject.Parameters;
	using Ninject.Syntax;
	using System.Windows;
	using System.Windows.Controls;
	

	public partial class HardwareInfoWindowView : Window
	{
		public HardwareInfoWindowViewModel ItsViewModel
		{
			set => DataContext = value;
		}
		
		public HardwareInfoWindowView()
		{
			InitializeComponent();
			ItsViewModel = DependencyInjection.Instance.ItsKernel.Get<HardwareInfoWindowViewModel>(new IParameter[0]);
		}
		
		private void OkClicked(object sender, RoutedEventArgs e)
		{
			Close();
		}
	}
	
}
