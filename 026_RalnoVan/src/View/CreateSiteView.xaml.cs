/*
 * A WPF control for creating a site. It binds to a SnapshotViewModel from the Ninject kernel and
 * copies brushes from its ColorScheme dependency property into its resources each time the scheme
 * changes. A key-down handler turns Return into a press of CreateSiteButton, but only while that
 * button is enabled.
 */
namespace RalnoVan.View
{
	using RalnoVan.Chrome;
	using RalnoVan.WiFi.Interfaces;
	using RalnoVan.ViewModel;
	using Ninject;
	using Ninject.Parameters;
	using Ninject.Syntax;
	using System.Windows;
	using System.Windows.Automation.Peers;
	using System.Windows.Automation.Provider;
	using System.Windows.Controls;
	using System.Windows.Input;
	using RalnoVan.Diagnostics.IoC;
	

	/// <summary>
	/// Interaction logic for CreateSiteView.xaml
	/// </summary>
	
	public partial class CreateSiteView : UserControl
	{
		public static readonly DependencyProperty ColorSchemeProperty = DependencyProperty.Register("ColorScheme",
		                                                                                             typeof(AbstractColorScheme),
		                                                                                             typeof(CreateSiteView),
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
		
		public CreateSiteView()
		{
			InitializeComponent();
			ItsViewModel = DependencyInjection.Instance.ItsKernel.Get<SnapshotViewModel>(new IParameter[0]);
		}
		
		private static void OnColorSchemeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			var view = (CreateSiteView)d;
			view.UpdateColors();
		}
		
		private void UpdateColors()
		{
			Resources["BackgroundBrush"] = ColorScheme.ItsBackgroundBrush;
			Resources["ForegroundBrush"] = ColorScheme.ItsForegroundBrush;
		}
		
		private void OnSiteNameKeyDown(object sender, KeyEventArgs e)
		{
			// Checking IsEnabled first stops Return from activating the button at times when a
			// mouse click could not.
			if(CreateSiteButton.IsEnabled && e.Key == Key.Return)
			{
				// Invoking through the automation peer raises the button's Click and runs its
				// command the way a real click does, instead of calling a handler directly.
				ButtonAutomationPeer peer = new ButtonAutomationPeer(CreateSiteButton);
				IInvokeProvider invokeProv = peer.GetPattern(PatternInterface.Invoke) as IInvokeProvider;
				invokeProv.Invoke();
			}
			
		}
	}
	
}
