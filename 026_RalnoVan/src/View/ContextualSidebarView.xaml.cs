/*
 * A WPF sidebar control whose DataContext is a SnapshotViewModel taken from the shared Ninject
 * kernel when the control is constructed. Its colors follow the ColorScheme dependency property:
 * each change goes through a static callback to the instance, which copies the scheme's background
 * and foreground brushes into the control's own resources.
 */
namespace RalnoVan.View
{
	using RalnoVan.Chrome;
	using RalnoVan.ViewModel;
	using Ninject;
	using Ninject.Parameters;
	using Ninject.Syntax;
	using System.Windows;
	using System.Windows.Controls;
	using RalnoVan.Diagnostics.IoC;
	

	/// <summary>
	/// Interaction logic for ContextualSidebarView.xaml
	/// </summary>
	
	public partial class ContextualSidebarView : UserControl
	{
		/// <summary>
		/// Because the change callback is registered in the metadata, UpdateColors runs for each
		/// new value, whether it comes from code, XAML or a binding.
		/// </summary>
		public static readonly DependencyProperty ColorSchemeProperty = DependencyProperty.Register("ColorScheme",
		                                                                                             typeof(AbstractColorScheme),
		                                                                                             typeof(ContextualSidebarView),
		                                                                                             new FrameworkPropertyMetadata(OnColorSchemeChanged));
		public AbstractColorScheme ColorScheme
		{
			get => (AbstractColorScheme)GetValue(ColorSchemeProperty);
			set => SetValue(ColorSchemeProperty, value);
		}
		
		public SnapshotViewModel ItsViewModel
		{
			set => DataContext = value;
		}
		
		public ContextualSidebarView()
		{
			InitializeComponent();
			// The empty parameter array asks the kernel for its plain SnapshotViewModel binding,
			// with no constructor arguments overridden.
			ItsViewModel = DependencyInjection.Instance.ItsKernel.Get<SnapshotViewModel>(new IParameter[0]);
		}
		
		private static void OnColorSchemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The callback is static, so the cast recovers the instance; d is this control type
			// because the property is registered on it.
			var view = (ContextualSidebarView)d;
			view.UpdateColors();
		}
		
		private void UpdateColors()
		{
			Resources["BackgroundBrush"] = ColorScheme.ItsBackgroundBrush;
			Resources["ForegroundBrush"] = ColorScheme.ItsForegroundBrush;
		}
	}
	
}
