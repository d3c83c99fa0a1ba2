using RalnoVan.Inssider.Windows.ViewModels;
using System.Windows;
using RalnoVan.Inssider.Windows;
using RalnoVan.Infrastructure.Events;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Interfaces;

namespace RalnoVan.Monolith.Windows.Views
{
	/// <summary>
	/// Interaction logic for PreferencesWindow.xaml
	/// </summary>
	public partial class PreferencesWindow : Window
	{
	}
}
