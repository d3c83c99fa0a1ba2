using System.ComponentModel.Composition;
using System.Windows;
using RalnoVan.Infrastructure.Windows.Interfaces;
using RalnoVan.InssiderPro.ViewModels;

namespace RalnoVan.InssiderPro.Views
{
	/// <summary>
	/// Interaction logic for AuthWindow.xaml: the sign-in window, the shell the AuthenticationBootstrapper
	/// shows when no edition is authorized for the user.
	/// </summary>
	[Export(typeof(AuthWindow))]
	public partial class AuthWindow : Window, ICustomShell
	{
		/// <summary>
		/// MEF sets this import after the constructor runs; it is the window's DataContext.
		/// </summary>
		[Import]
		public AuthViewModel ViewModel
		{
			get
			{
				return DataContext as AuthViewModel;
			}
			set
			{
				DataContext = value;
			}
		}

		public AuthWindow()
		{
			InitializeComponent();
		}
	}
}
