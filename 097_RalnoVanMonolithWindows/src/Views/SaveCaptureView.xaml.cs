/*
 * Save-capture window that MEF builds: its view model arrives by import, and
 * IPartImportsSatisfiedNotification signals when that import is ready.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Monolith.Windows.ViewModels;
using RalnoVan.WiFiAnalytics.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Inssider.Windows;
using RalnoVan.Monolith.Windows.Converters;

namespace RalnoVan.Monolith.Windows.Views
{
	/// <summary>
	/// Interaction logic for SaveCaptureView.xaml
	/// </summary>
	[Export]
	public partial class SaveCaptureView : Window, IPartImportsSatisfiedNotification
	{
		/// <summary>
		/// Readonly rather than const, so only a constructor can set it; otherwise it stays 0.
		/// </summary>
		private readonly int MIN_SPECTRAL_VALUES;
		#region Imports

		[Import]
		private SaveCaptureViewModel _viewModel;

		#endregion Imports
	}
}
