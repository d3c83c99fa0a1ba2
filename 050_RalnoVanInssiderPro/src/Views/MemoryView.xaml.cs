/*
 * Provides a MEF-exported WPF control whose container-injected view model becomes the data context
 * that its XAML bindings read.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using RalnoVan.InssiderPro.ViewModels;
using RalnoVan.Monolith.Windows.ViewModels;

namespace RalnoVan.InssiderPro.Views
{
	/// <summary>
	/// Interaction logic for MemoryView.xaml
	/// </summary>
	[Export]
	public partial class MemoryView : UserControl
	{
		[Import]
		internal MemoryViewModel ViewModel
		{
			set
			{
				// The property has no getter, so the view model can be reached afterwards only
				// through DataContext.
				DataContext = value;
			}
		}
		public MemoryView()
		{
			InitializeComponent();
		}
	}
}
